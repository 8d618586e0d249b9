/*
 * Turns user IDs into profile images. A concurrent dictionary remembers each ID's URL, and a miss
 * asks BusinessLayer for the URL. The base web image cache then loads that URL and makes each
 * image circular; default images get the same processing.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using bellalio;
namespace FitnessBandCore
{
	public class ProfileImageCache : WebImageCache
	{
		BusinessLayer businessLayer;
		ConcurrentDictionary<string, Uri> profileImageUrlLookup = new ConcurrentDictionary<string, Uri> ();

		public ProfileImageCache (ICache<string, CrossImage> cache, int maxConcurrentRequests, CrossImage defaultImage, BusinessLayer businessLayer)
			: base(cache, maxConcurrentRequests, defaultImage)
		{
			this.businessLayer = businessLayer;
		}

		public async Task<CrossImage> GetProfileImageWithUserId(string userId, CancellationToken ct)
		{
			Uri uri;
			if (!profileImageUrlLookup.TryGetValue (userId, out uri)) {
				var uri2 = await GetUriForUserId (userId, ct);
				if (uri2 == null) { 
					// When the lookup yields null, a URL that a concurrent call stored in the
					// meantime is still used; otherwise the caller gets null.
					if (!profileImageUrlLookup.TryGetValue (userId, out uri)) {
						return null;
					}
				} else {
					// Overwrites any URL another concurrent call stored for this ID.
					profileImageUrlLookup.AddOrUpdate (userId, uri2, (key, oldValue) => uri2);
					uri = uri2;
				}
			}

			Logger.L("pic", "we have a profile pic url: " + uri + " for user ID: " + userId);
			// If the token is cancelled here, null is returned without loading the image.
			if (!ct.IsCancellationRequested)
				return await GetImageWithUrl (uri, ct, PostProcessWebImage);

			Logger.L("pic", "returning null because request was cancelled for user ID: " + userId);
			return null;
		}

		async Task<Uri> GetUriForUserId(string userId, CancellationToken ct) 
		{
			// The inherited semaphore limits concurrent profile lookups. WaitAsync throws
			// OperationCanceledException if the token is cancelled while waiting.
			await _semaphore.WaitAsync (ct);
			var tcs = new TaskCompletionSource<Uri>();
			// The callback-based profile call is bridged to a Task through the completion source.
			// The slot is released inside the callback after the result is set.
			businessLayer.GetUserProfile (userId, "small", async (user, url) => {
				Logger.L("pic", "got pic url: " + url + " for user ID: " + userId);
				if(url == null)
				{
					tcs.SetResult(null);
				}
				else
				{
					tcs.SetResult(url);
				}
				_semaphore.Release ();
			});
			return await tcs.Task;
		}

		public CrossImage GetDefaultProfileImage()
		{
			return base.GetDefaultImage ();
		}
			
		CrossImage PostProcessWebImage(CrossImage image)
		{
			// Each web or default image is replaced by a new CrossImage wrapping the circular
			// bitmap.
			return new CrossImage (ImageHelper.GetCircularProfileBitmap (image.Image, 50, 2.0f));
		}
		/// <summary>
		/// Both overloads route default images through the circular processing before storing them
		/// in the base cache.
		/// </summary>
		public override void AddDefaultImage (CrossImage image)
		{
			// process picture to remove white space around it as it's not possible from furl
			base.AddDefaultImage (PostProcessWebImage (image));
		}
		public override void AddDefaultImage (string key, CrossImage image)
		{
			// process picture to remove white space around it as it's not possible from furl
			base.AddDefaultImage (key, PostProcessWebImage (image));
		}
	}
}

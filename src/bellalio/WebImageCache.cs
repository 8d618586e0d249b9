/*
 * Returns web images from a shared cache and downloads on a miss, while a semaphore caps how many
 * downloads run at once. A default image can be stored in the same cache under a fixed key and
 * read back by that key. The cache holds post-processed images, so the postProcess of the first
 * fetch of a URL applies to every later hit.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Util;
using Newtonsoft.Json;
using Android.Text;
using System.Linq;

namespace bellalio
{
	/// <summary>
	/// Web image cache
	/// </summary>
	public class WebImageCache
	{

		/// <summary>
		/// The cache
		/// </summary>
		private readonly ICache<string, CrossImage> _cache;

		private int _maxConcurrentRequests;

		/// <summary>
		/// The _semaphore limiting concurrent requests
		/// </summary>
		protected SemaphoreSlim _semaphore;
		/// <summary>
		/// The default default image key
		/// </summary>
		private const string DefaultDefaultImageKey = "WebImageWorker:default-image";
		/// <summary>
		/// Initializes a new instance of the <see cref="WebImageCache"/> class.
		/// </summary>
		/// <param name='cache'>
		/// Cache.
		/// </param>
		/// <param name='maxConcurrentRequests'>
		/// Max concurrent requests.
		/// </param>
		/// <param name='defaultImage'>
		/// Default image.
		/// </param>
		public WebImageCache(ICache<string, CrossImage> cache,
			int maxConcurrentRequests,
			CrossImage defaultImage)
		{
			_maxConcurrentRequests = maxConcurrentRequests;
			_cache = cache;
			// Sized so that at most maxConcurrentRequests downloads run together. With 2, a third
			// caller waits until one of the first two finishes.
			_semaphore = new SemaphoreSlim(maxConcurrentRequests);

			if (defaultImage != null)
			{
				AddDefaultImage(defaultImage);
			}
		}

		/// <summary>
		/// Gets the image at the URL, from the cache or downloaded.
		/// </summary>
		/// <returns>
		/// The image.
		/// </returns>
		/// <param name='url'>
		/// URL.
		/// </param>
		/// <param name='ct'>
		/// Ct.
		/// </param>
		/// <param name='postProcess'>
		/// Post process.
		/// </param>
		public async Task<CrossImage> GetImageWithUrl(Uri url, CancellationToken ct, Func<CrossImage, CrossImage> postProcess)
		{
			var stringUrl = url.AbsoluteUri;
			// Keyed by the absolute URI text. A hit returns at once, without waiting on the
			// semaphore or calling postProcess.
			var result = _cache.Get(stringUrl);
			if (result != null)
			{
				return result;
			}

			// A cancellation that arrives while waiting throws OperationCanceledException without
			// taking a slot.
			await _semaphore.WaitAsync(ct);

			// A slot taken just as cancellation arrives is handed back before throwing, so the
			// slot is not lost.
			if (ct.IsCancellationRequested)
			{
				_semaphore.Release();
				ct.ThrowIfCancellationRequested();
				return null;
			}


			CrossImage downloaded;
			try
			{
				downloaded = new CrossImage(await ImageHelper.GetImageAtUrlAsync(url));
			}
			finally
			{
				// The slot is freed before post-processing, so slow processing does not hold up other
				// downloads.
				_semaphore.Release();
			}

			// postProcess is called on every download, so it must not be null.
			var image = postProcess(downloaded);

			// Two callers that miss on the same URL both download it, and the later Put replaces
			// the earlier image.
			_cache.Put(stringUrl, image);

			return image;
		}

		/// <summary>
		/// Adds the default image.
		/// </summary>
		/// <param name='image'>
		/// Image.
		/// </param>
		public virtual void AddDefaultImage(CrossImage image)
		{
			AddDefaultImage(DefaultDefaultImageKey, image);
		}

		/// <summary>
		/// Adds the default image.
		/// </summary>
		/// <param name='key'>
		/// Key.
		/// </param>
		/// <param name='image'>
		/// Image.
		/// </param>
		public virtual void AddDefaultImage(string key, CrossImage image)
		{
			// Default images share the cache with downloaded images, so a key equal to a URL's
			// absolute URI would collide with that URL's entry.
			_cache.Put(key, image);

		}

		/// <summary>
		/// Gets the default image.
		/// </summary>
		/// <returns>
		/// The default image.
		/// </returns>
		public virtual CrossImage GetDefaultImage()
		{
			return GetDefaultImage(DefaultDefaultImageKey);

		}

		/// <summary>
		/// Gets the default image.
		/// </summary>
		/// <returns>
		/// The default image.
		/// </returns>
		/// <param name='key'>
		/// Key.
		/// </param>
		public CrossImage GetDefaultImage(string key)
		{
			CrossImage result = _cache.Get(key);
			return result;
		}


	}
}

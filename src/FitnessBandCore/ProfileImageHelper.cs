/*
 * Binds one image view to the profile picture of the most recently requested user. Each new
 * request cancels the previous token, so a slower earlier fetch cannot overwrite the view with the
 * wrong user's picture.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using RestSharp;
using HockeyApp.Android;

using FitnessBandCore;
using bellalio;

namespace FitnessBandCore
{
	// helper for setting the current users profile picture
	public class ProfileImageHelper
	{
		const int DefaultNumberOfConcurrentRequests = 100;
		ProfileImageCache _profileCache;
		CrossImageView _imageView;
		CancellationTokenSource _cancellationTokenSource;
		SemaphoreSlim _semaphore;

		String _userId;

		/// <summary>
		/// Uses 100 concurrent requests when no count is given.
		/// </summary>
		public ProfileImageHelper(ProfileImageCache profileCache, CrossImageView imageView, CrossImage defaultImage) : this(profileCache, imageView, defaultImage, DefaultNumberOfConcurrentRequests){
		}

		public ProfileImageHelper(ProfileImageCache profileCache, CrossImageView imageView, CrossImage defaultImage, int numberOfConcurrentRequests)
		{
			_imageView = imageView;
			_profileCache = profileCache;
			// The default image goes into the shared cache, which makes it circular.
			if(defaultImage != null)
				_profileCache.AddDefaultImage(defaultImage);
			_semaphore = new SemaphoreSlim (numberOfConcurrentRequests);
		}

		public async Task SetImageFromUserId(string userId) 
		{
			// Cancels the earlier fetch so its result is discarded.
			if (_cancellationTokenSource != null)
				_cancellationTokenSource.Cancel ();

			_cancellationTokenSource = new CancellationTokenSource ();
			_userId = userId;
			await FetchPicture (_cancellationTokenSource.Token);
		}

		async Task FetchPicture(CancellationToken ct)
		{
			// Reads the _userId field, so SetImageFromUserId must set it before this call.
			var image = await _profileCache.GetProfileImageWithUserId (_userId, ct);
			// A null image or a cancelled token leaves the view unchanged.
			if (image != null && !ct.IsCancellationRequested) {
				_imageView.Image = image;
			}
		}
	}
}

// A named in-memory cache of decoded bitmaps whose entries expire after the time they are added for;
// used by the food-logging list (FoodDetailAdapter, LogFoodDetailView) for food pictures. Caches of
// the same name and version are one cache, so a list made again finds the pictures already decoded.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;

namespace FitnessBandAndroid
{
	public class BitmapCache
	{
		static readonly Dictionary<string, BitmapCache> caches = new Dictionary<string, BitmapCache> ();

		readonly Dictionary<string, KeyValuePair<Bitmap, DateTime>> entries = new Dictionary<string, KeyValuePair<Bitmap, DateTime>> ();

		BitmapCache ()
		{
		}

		public static BitmapCache CreateCache (Context context, string cacheName, string version)
		{
			lock (caches) {
				var key = cacheName + "/" + version;
				BitmapCache cache;
				if (!caches.TryGetValue (key, out cache)) {
					cache = new BitmapCache ();
					caches [key] = cache;
				}
				return cache;
			}
		}

		public bool TryGet (string key, out Bitmap bitmap)
		{
			lock (entries) {
				KeyValuePair<Bitmap, DateTime> entry;
				if (entries.TryGetValue (key, out entry)) {
					if (entry.Value > DateTime.Now) {
						bitmap = entry.Key;
						return true;
					}
					entries.Remove (key);
				}
				bitmap = null;
				return false;
			}
		}

		public void AddOrUpdate (string key, Bitmap bitmap, TimeSpan duration)
		{
			lock (entries) {
				entries [key] = new KeyValuePair<Bitmap, DateTime> (bitmap, DateTime.Now + duration);
			}
		}
	}
}

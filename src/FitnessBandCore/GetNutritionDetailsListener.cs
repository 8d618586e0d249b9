/*
 * View models for logging food: each FoodDetailViewModel gets a food's image bytes from a shared
 * LRU cache keyed by image URL, downloads them on a miss, and then raises OnFoodImageLoaded.
 * LogFoodViewModel builds one detail model per food item, in reverse order, and all of them share
 * its one 10-entry cache. LogFoods saves the food details to the library, logs the foods through
 * the business layer, and then sends refresh messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using bellalio;

namespace FitnessBandCore
{
	public class FoodDetailViewModel
	{
	
		public class FoodImageLoadedEventArgs : EventArgs
		{
			public FoodImageLoadedEventArgs(byte[] imageData)
			{
				ImageData = imageData;
			}
			
			public byte[] ImageData { get; set; }
		}
		
		private LRUCache<string, byte[]> _cache;
		
		public FoodDetailViewModel( FoodToLog food, LRUCache<string, byte[]> cache)
		{
			Food = food;
			_cache = cache;
		}
		
		public FoodToLog Food { get; set; }

		public EventHandler<FoodImageLoadedEventArgs> OnFoodImageLoaded;
		
		public async System.Threading.Tasks.Task LoadFoodImage()
		{
			byte[] imageBytes = null;
			string imageUrl = Food.foodDetails.image_url;
			
			if (imageUrl != null)
			{
				imageBytes = _cache.Get (imageUrl);
				if(imageBytes == null)
				{
					imageBytes = await DownloadHelper.LoadBytesAsync(new Uri(imageUrl));
					
					if(imageBytes != null)
					{
						// Only non-null results are cached, so a missing download is tried again
						// on the next call.
						_cache.Put (imageUrl, imageBytes);
					}
				}
			}
			
			// Fires even when imageBytes is null, either because there is no URL or because
			// nothing was loaded, so listeners must handle null data.
			FireImageLoaded(new FoodImageLoadedEventArgs(imageBytes));
		}
		
		void FireImageLoaded(FoodImageLoadedEventArgs args)
		{
			// The local copy keeps the handler from turning null between the check and the call.
			var handler = OnFoodImageLoaded;
			if (handler != null)
				handler(this, args);
		}
	}
	
	public class LogFoodViewModel : LogNutritionViewModel
	{
		LRUCache<string, byte[]> _cache = new LRUCache<string, byte[]>(10); //holds the last 10 foodimages so don't have to redownload
		List<FoodDetailViewModel> _detailViewModels;
		
		public LogFoodViewModel(BusinessLayer businessLayer, FoodsToLog foodLog)
			: base(businessLayer, foodLog)
		{
			// Reversed, so with three items, index 0 holds the third food item and index 2 the
			// first.
			_detailViewModels = foodLog.FoodItems.Select(fi => new FoodDetailViewModel(fi, _cache)).Reverse().ToList();
		}
		
		public List<FoodDetailViewModel> DetailViewModels { get { return _detailViewModels; } }
		
		public DateTime CurrentDate
		{
			get { return _foodLog.CurrentDate;}
			set { _foodLog.CurrentDate = value;}
		}
		
		public void ClearFoodLog()
		{
			_foodLog = new FoodsToLog();
		}
		
		public void LogFoods()
		{
			//add all foods to the local library for search purposes
			SaveFoodDetailsToLibrary (_foodLog.FoodItems.Select (f => f.foodDetails).ToList());

			_foodLog.LogFood(_businessLayer);

			//refresh activity/diary data to include logged food.
			MessageManager.SendMessage("REFRESH_DATA_CACHE", _foodLog.CurrentDate);
			MessageManager.SendMessage("UPDATE_VIEW_DATA", null);
		}
		
		public FoodDetailViewModel GetDetailFoodModel(int foodIndex)
		{
			//DetailViewModels should have same number of items as foodlog so can just search using same index.
			return _detailViewModels[foodIndex]; 
		}
	}
}

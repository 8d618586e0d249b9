/*
 * Drives a nutrition-logging screen by tracking which view it shows and raising an event on each
 * change, collecting chosen foods into a FoodsToLog, and looking foods up by text or barcode. Each
 * lookup builds a request object whose callback completes a TaskCompletionSource, and the caller
 * awaits that task through TimeoutAfter with the given milliseconds. Barcode lookup first
 * normalizes the code to 13 digits, resolves that to a food ID, and then fetches the details for
 * the ID. A library counting how often each food was logged is stored as JSON in user preferences
 * under a single key, read by GetFoodLibrary and rewritten by SaveFoodDetailsToLibrary. The
 * FoodsToLog given to the constructor is passed on to the child view models, so they all work on
 * the same instance.
 */
using System;
using Vernacular;
using ZXing;
using bellalio;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using FoodDetails = bellalio.FoodSearchFormatted.FoodDetails;

namespace FitnessBandCore
{
    public class LogNutritionViewModel
    {
        /// <summary>
        /// The access token is copied from the session once, here, so every request made by this
        /// instance uses that token even if the session's token changes later. A null foodLog is
        /// replaced by a new empty FoodsToLog.
        /// </summary>
        public LogNutritionViewModel(BusinessLayer businessLayer, FoodsToLog foodLog = null)
        {
            _businessLayer = businessLayer;
            _accessToken = businessLayer.UserSession.AccessToken;

            if (foodLog == null)
                foodLog = new FoodsToLog();

            _foodLog = foodLog;
        }

        /// <summary>
        /// Carries the new state and its payload: the chosen QuickFoodCategory, the chosen
        /// QuickFoodItem, or the prefilled search string, which may be null.
        /// </summary>
        public class ViewStateChangedEventArgs : EventArgs
        {
            public ViewStateChangedEventArgs(ViewState vs, Object extra)
            {
                this.extra = extra;
                viewState = vs;
            }

            public ViewState viewState;
            public Object extra;
        }

        public enum ViewState
        {
            QuickFoodCategories,
            QuickFoodItems,
            QuickFoodDetails,
            Search,
            FoodToLog
        };

        private const string FoodLibraryKey = "LogNutrition:FoodLibrary";

        public ViewState CurrentViewState { get; set; }
        /// <summary>
        /// This is a public delegate field rather than an event, so any holder can assign it and
        /// replace every other subscriber.
        /// </summary>
        public EventHandler<ViewStateChangedEventArgs> OnViewStateChanged;

        protected String _accessToken;

        protected FoodsToLog _foodLog;
        protected BusinessLayer _businessLayer;
        public List<FoodDetails> FoodSearchResults{get; set;}

        public String StartScreenTitle { get { return Catalog.GetString("LOG FOOD OR DRINK"); } }

        public FoodsToLog FoodLog
        {
            get { return _foodLog; }
            set { _foodLog = value; }
        }


        public void SelectQuickFoodCategory(QuickFoodCategory selectedCategory)
        {
            ChangeViewState(new ViewStateChangedEventArgs(ViewState.QuickFoodItems, selectedCategory));
        }

        public void SelectQuickFoodItem(QuickFoodItem selectedQuickFoodItem)
        {
            ChangeViewState(new ViewStateChangedEventArgs(ViewState.QuickFoodDetails, selectedQuickFoodItem));
        }

        public void BeginSearch(String prefilledString = null)
        {
            ChangeViewState(new ViewStateChangedEventArgs(ViewState.Search, prefilledString));
        }

        public void SelectFood(FoodDetailFormatted foodDetail)
        {
            _foodLog.AddFoodToLog(foodDetail);
        }

        public LogFoodViewModel GetLogFoodViewModel()
        {
            return new LogFoodViewModel(_businessLayer, _foodLog);
        }

        public FoodLibraryViewModel GetFoodLibraryViewModel()
        {
            return new FoodLibraryViewModel(_businessLayer, _foodLog);
        }

        /// <summary>
        /// Merges by food_id into the stored library. For example, if stored ID "42" has a count of
        /// 3 and the list holds "42" twice, the count ends at 5. A new ID listed twice is added
        /// with 1, then found by FirstOrDefault on the second pass and raised to 2.
        /// </summary>
        protected void SaveFoodDetailsToLibrary(List<FoodDetailFormatted> foodDetails)
        {
            //Add necessary foods into the food library
            FoodLibrary foodLibrary = GetFoodLibrary();

            foreach (FoodDetailFormatted foodDetail in foodDetails)
            {
                StoredFood foundStoredFood = foodLibrary.StoredFoods.FirstOrDefault(x => x.FoodID == foodDetail.food_id);

                if (foundStoredFood != null)
                {
                    foundStoredFood.NumberOfTimesLogged++;
                }
                else
                {
                    foodLibrary.StoredFoods.Add(new StoredFood
                    {
                        FoodID = foodDetail.food_id,
                        FoodName = foodDetail.full_name,
                        NumberOfTimesLogged = 1
                    });
                }
            }

            // The whole library is serialized and overwrites the stored value, so any write to the
            // same key made after GetFoodLibrary was called is lost.
            String foodLibrarySerialized = JsonConvert.SerializeObject(foodLibrary);
            UserPrefs.PutString(FoodLibraryKey, foodLibrarySerialized);
        }

        /// <summary>
        /// A missing or empty preference gives an empty library. Each call deserializes a fresh
        /// object, so edits to the returned instance persist only if it is written back under the
        /// key.
        /// </summary>
        public FoodLibrary GetFoodLibrary()
        {
            String foodLibrarySerialized = UserPrefs.GetString(FoodLibraryKey);
            FoodLibrary foodLibrary = null;
            if (String.IsNullOrEmpty(foodLibrarySerialized))
            {
                foodLibrary = new FoodLibrary();
            }
            else
            {
                foodLibrary = JsonConvert.DeserializeObject<FoodLibrary>(foodLibrarySerialized);
            }
            return foodLibrary;
        }

        /// <summary>
        /// Throws on a null or empty string. The result is null when the request fails or finds
        /// nothing.
        /// </summary>
        public async Task<List<FoodDetails>> SearchForFoodByString(string foodSearchString, int millisecondTimeout)
        {
            if (String.IsNullOrEmpty(foodSearchString))
            {
                throw new ArgumentException("The food search string cannot be null or empty");
            }
           
            var tcs = new TaskCompletionSource<List<FoodDetails>>();

            var searchRequest = new FoodSearchRequest(_accessToken, foodSearchString);
            searchRequest.Execute((response) =>
            {
                // Zero results produce null rather than an empty list, so callers must check for
                // null.
                if (response != null && response.success && response.foods!=null && response.foods.foods.total_results > 0)
                {
                    FoodSearchFormatted toSpecFoodSearch = new FoodSearchFormatted(response);
                    tcs.SetResult(toSpecFoodSearch.foodDetails);
                }
                else
                {
                    tcs.SetResult(null);
                }
            });

            var finishedTask = await tcs.Task.TimeoutAfter(millisecondTimeout);

            return finishedTask;
        }



        /// <summary>
        /// These are compared with BarcodeFormat.ToString() in ConvertBarcode, so they must spell
        /// the enum member names exactly.
        /// </summary>
        private const string UPCA = "UPC_A";
        private const string UPCE = "UPC_E";
        private const string EAN8 = "EAN_8";
        private const string EAN13 = "EAN_13";

        public async Task<FoodDetailFormatted> SearchForFoodByBarcode(string barcode, int millisecondTimeout)
        {
            if (barcode == null)
            {
                throw new ArgumentException("The barcode could not be scanned. Please try again.");
            }
            

            if (barcode.Length == 0)
            {
                throw new ArgumentException("the barcode cannot be 0 length");
            }

            // Only 6, 7, 8, 12 or 13 ASCII digits get past this check. For example, a 10-digit
            // "0123456789" is rejected here before any request is made.
            if (barcode.Length < 6 || barcode.Length > 13 || barcode.Length == 9 || barcode.Length == 10 || barcode.Length == 11 || !onlyContainsDigits(barcode))
            {
                throw new ArgumentException("The barcode entered is invalid. Valid barcodes contain only numbers and have 6, 7, 8, 12, or 13 digits", String.Empty);
            }

            // Six or seven digits are read as UPC-E and expanded to 13 digits before the ID
            // lookup.
            if (barcode.Length <= 7) // upc-e
            {
                String gtin13Normalized;
                BarcodeNormalizer.upc_eToGTIN_13(barcode, out gtin13Normalized);
                String foundFoodId = await SearchForFoodIDFromBarcode(gtin13Normalized, millisecondTimeout);
                if (foundFoodId != null)
                {
                    FoodDetailFormatted foundFood = await FetchFoodDetails(foundFoodId, millisecondTimeout);
                    return foundFood;
                }
                else
                {
                    return null;
                }

            }
            else if (barcode.Length == 8) // upc-e or ean-8
            {
                String gtin13UpceNormalized, gtin13Ean8Normalized, foodId;
                BarcodeNormalizer.upc_eToGTIN_13(barcode, out gtin13UpceNormalized);
                BarcodeNormalizer.ean_8ToGTIN_13(barcode, out gtin13Ean8Normalized);

                foodId = await SearchForFoodIDFromBarcode(gtin13UpceNormalized, millisecondTimeout);

                if (foodId == null)
                {
                    foodId = await SearchForFoodIDFromBarcode(gtin13Ean8Normalized, millisecondTimeout);

                    if (foodId == null)
                    {
                        return null;
                    }
                    else
                    {
                        FoodDetailFormatted foundFood = await FetchFoodDetails(foodId, millisecondTimeout);
                        return foundFood;
                    }
                }
                else
                {
                    FoodDetailFormatted foundFood = await FetchFoodDetails(foodId, millisecondTimeout);
                    return foundFood;
                }
            }
            else if (barcode.Length == 12) //UPC-A
            {
                // Prefixing "0" turns a 12-digit UPC-A into the 13-digit form the ID lookup is
                // given.
                String foodId = await SearchForFoodIDFromBarcode("0" + barcode, millisecondTimeout);
                if (foodId != null)
                {
                    FoodDetailFormatted foundFood = await FetchFoodDetails(foodId, millisecondTimeout);
                    return foundFood;
                }
                else
                {
                    return null;
                }
            }
            else if (barcode.Length == 13)
            {
                String foodId = await SearchForFoodIDFromBarcode(barcode, millisecondTimeout);
                if (foodId != null)
                {
                    FoodDetailFormatted foundFood = await FetchFoodDetails(foodId, millisecondTimeout);
                    return foundFood;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                throw new ArgumentException("barcode is invalid");
            }
        }

        /// <summary>
        /// Normalizes a scanner result's text to 13 digits by its reported format. Formats other
        /// than the four named constants fall through the switch and return null.
        /// </summary>
        public string ConvertBarcode(ZXing.Result result)
        {

            string gtin13Normalized = null;
            switch (result.BarcodeFormat.ToString())
            {
                case UPCA:
                    {
                        BarcodeNormalizer.upc_aToGTIN_13(result.Text, out gtin13Normalized);
                    }
                    break;
                case UPCE:
                    {
                        BarcodeNormalizer.upc_eToGTIN_13(result.Text, out gtin13Normalized);
                    }
                    break;
                case EAN8:
                    {
                        BarcodeNormalizer.ean_8ToGTIN_13(result.Text, out gtin13Normalized);
                    }
                    break;
                case EAN13:
                    {
                        BarcodeNormalizer.ean_13ToGTIN_13(result.Text, out gtin13Normalized);
                    }
                    break;
            }
            return gtin13Normalized;
        }

        /// <summary>
        /// Accepts only '0' through '9', so signs, spaces and non-ASCII digits fail. An empty
        /// string returns true, but the caller rejects length 0 first.
        /// </summary>
        private bool onlyContainsDigits(String str)
        {
            foreach (char c in str)
                if (c < '0' || c > '9')
                    return false;
            return true;
        }

        /// <summary>
        /// CurrentViewState is set before the handler runs, so handlers read the new state. Copying
        /// the delegate to a local means a concurrent unsubscribe between the null check and the
        /// call cannot cause a null call.
        /// </summary>
        private void ChangeViewState(ViewStateChangedEventArgs args)
        {
            CurrentViewState = args.viewState;
            var handler = OnViewStateChanged;
            if (handler != null)
                handler(this, args);
        }

        public async Task<FoodDetailFormatted> FetchFoodDetails(FoodDetails foodItem, int millisecondTimeout)
        {
            return await FetchFoodDetails(foodItem.food_id, millisecondTimeout);
        }

        /// <summary>
        /// Any response without an error becomes a FoodDetailFormatted. A missing response or one
        /// with an error yields null after the timed await.
        /// </summary>
        public async Task<FoodDetailFormatted> FetchFoodDetails(String foodId, int millisecondTimeout)
        {
            if (String.IsNullOrEmpty(foodId))
            {
                throw new ArgumentException("The food ID cannot be null or empty");
            }

            var tcs = new TaskCompletionSource<FoodDetailFormatted>();

            var request = new FoodDetailRequest(_accessToken, foodId);
            request.Execute((response) =>
            {
                if (response != null && response.error == null)
                {
                    FoodDetailFormatted toSpecDetail = new FoodDetailFormatted(response);
                    tcs.SetResult(toSpecDetail);
                }
                else
                {
                    tcs.SetResult(null);
                }
            });

            var finishedTask = await tcs.Task.TimeoutAfter(millisecondTimeout);

            return finishedTask;
        }

        private async Task<String> SearchForFoodIDFromBarcode(String barcode, int millisecondTimeout)
        {
            if (String.IsNullOrEmpty(barcode))
            {
                throw new ArgumentException("the barcode cannot be null or empty");
            }

            var tcs = new TaskCompletionSource<String>();

            var request = new IDByBarcodeRequest(barcode);

            request.Execute((response) =>
            {
                // A food_id value of "0" is treated the same as an error and yields null, so
                // callers only ever see a usable ID or null. Unlike the other requests, this one
                // is built without the access token.
                if (response != null && response.error == null && !response.food_id.value.Equals("0"))
                {
                    tcs.SetResult(response.food_id.value);
                }
                else
                {
                    tcs.SetResult(null);
                }
            });

            var finishedTask = await tcs.Task.TimeoutAfter(millisecondTimeout);

            return finishedTask;
        }
    }

    /// <summary>
    /// Holds the logged-food counts that are stored as JSON. The list starts empty, so a new
    /// library has no entries, and the setter lets deserialization replace it.
    /// </summary>
    public class FoodLibrary
    {
        private List<StoredFood> _storedFoods = new List<StoredFood>();

        public List<StoredFood> StoredFoods
        {
            get { return _storedFoods; }
            set { _storedFoods = value; }
        }
    }

}

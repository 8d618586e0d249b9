/*
 * Shows a food search bar with a barcode button and a results list, runs searches through
 * LogNutritionViewModel, and reports progress through public Action callbacks. Initialize inflates
 * the layout and wires the widgets. A keyboard action in the text field, or a call to
 * SearchByString, leads to DoSearch, which awaits the view model and gives the result list to the
 * adapter. ViewModel must be set before a non-empty search runs, and the keyboard path expects the
 * view's Context to be a LogNutritionActivity. CustomVisibility controls the whole view and the
 * list separately, so the bar can show without results.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.OS;
using bellalio;
using Vernacular;
using FitnessBandCore;
using Android.Views.InputMethods;
using System.Threading.Tasks;

namespace FitnessBandAndroid
{
    public class FoodSearchView : RelativeLayout
    {
        EditText _foodSearchEditText;
        ImageButton _barcodeButton;
        ListView _searchListView;

        SearchFoodAdapter _adapter;
        /// <summary>
        /// These callbacks are plain Action fields, not events. Each is null-checked before it is
        /// called, so any of them may be left unset.
        /// </summary>
        public Action OnEditingStarted, OnSearchingStarted, OnSearchingEnded, OnBarcodeButtonTapped, OnSearchTimeout, OnSearchError;
        public EventHandler<FoodSearchItemSelectionEventArgs> OnFoodSearchItemSelected;

        public enum FoodSearchViewVisibility
        {
            Hidden, 
            PartiallyVisible, 
            FullyVisible
        }

        /// <summary>
        /// The default value, Hidden, does not hide anything by itself. Only the CustomVisibility
        /// setter changes the actual view states.
        /// </summary>
        protected FoodSearchViewVisibility _visibility;

        public FoodSearchView(Context context) : base(context)
        {
            Initialize();
        }

        public FoodSearchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public FoodSearchView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        /// <summary>
        /// Hidden only makes this view Gone and leaves the list's own state alone. PartiallyVisible
        /// shows the bar but hides the list. FullyVisible shows both.
        /// </summary>
        public FoodSearchViewVisibility CustomVisibility
        {
            get
            {
                return _visibility;
            }
            set
            {
                _visibility = value;

                switch (value)
                {
                    case FoodSearchViewVisibility.Hidden:
                        this.Visibility = Android.Views.ViewStates.Gone;
                        break;
                    case FoodSearchViewVisibility.PartiallyVisible:
                        this.Visibility = Android.Views.ViewStates.Visible;
                        _searchListView.Visibility = Android.Views.ViewStates.Gone;
                        break;
                    case FoodSearchViewVisibility.FullyVisible:
                        this.Visibility = Android.Views.ViewStates.Visible;
                        _searchListView.Visibility = Android.Views.ViewStates.Visible;
                        break;
                }
            }
        }

        public LogNutritionViewModel ViewModel
        {
            get;
            set;
        }

        public void ClearQuery()
        {
            _foodSearchEditText.Text = null;
        }

        public void RemoveFocus()
        {
            _foodSearchEditText.ClearFocus();
        }

        public void BringUpKeyboard()
        {
            _foodSearchEditText.RequestFocusWithKeyboard();
        }


        void Initialize()
        {
            // Passing this as the root attaches the layout's children to this view, so every
            // FindViewById below must run after this call.
            Inflate(Context, Resource.Layout.LogNutritionSearchFood, this);
            this.SetBackgroundResource(Android.Resource.Color.Transparent);

            _barcodeButton = FindViewById<ImageButton>(Resource.Id.SearchBarScanButton);
            _barcodeButton.Click += (sender, e) =>
            {
                var handler = OnBarcodeButtonTapped;
                if (handler != null)
                    handler();
            };

            _foodSearchEditText = FindViewById<EditText>(Resource.Id.SearchBarEditText);
            _foodSearchEditText.Hint = Catalog.GetString("What did you have?");
            _foodSearchEditText.FocusChange += SearchBarFocusChanged;
            // The async lambda is effectively async void. An exception from DoSearch, such as the
            // one for a missing ViewModel, reaches no caller that could catch it.
            _foodSearchEditText.EditorAction += async (object sender, TextView.EditorActionEventArgs e) =>
            {
                await SearchBarEdited(sender, e);
            };

            _searchListView = FindViewById<ListView>(Resource.Id.LogNutritionSearchListView);
            _searchListView.ItemClick += (sender, e) =>
            {
                // The clicked adapter item is unwrapped to its FoodDetail and passed on through
                // SelectFoodSearchItem.
                SelectFoodSearchItem(new FoodSearchItemSelectionEventArgs((_adapter.GetItem(e.Position) as SearchFoodAdapter.FoodDetailWrapper).FoodDetail));
            };

            // The adapter starts with no foods, so the list is empty until a search succeeds.
            _adapter = new SearchFoodAdapter(Context,null);
            _searchListView.Adapter = _adapter;
        }

        public void ClearFoods()
        {
            _adapter.Foods = null;
        }

        /// <summary>
        /// Clears old results, then writes the query into the field. A null query only clears the
        /// field. Otherwise the cursor moves to the end, for example position 5 for "apple", and
        /// the search runs. An empty string searches nothing, because DoSearch ignores zero-length
        /// queries.
        /// </summary>
        public async Task SearchByString (string searchQuery = null)
        {
            ClearFoods();
            _foodSearchEditText.Text = searchQuery;
            if (null != searchQuery) {
                _foodSearchEditText.SetSelection(searchQuery.Length);
                await DoSearch(searchQuery);
            }
        }

        /// <summary>
        /// Gaining focus fires OnEditingStarted and hides the barcode button. Losing focus shows
        /// the button again.
        /// </summary>
        void SearchBarFocusChanged(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                if (null != OnEditingStarted)
                {
                    OnEditingStarted();
                }

                ShowBarcodeButton(false);
            }
            else
            {
                ShowBarcodeButton(true);
            }
        }

        void ShowBarcodeButton(bool show)
        {
            if (show)
            {
                _barcodeButton.Visibility = Android.Views.ViewStates.Visible;
            }
            else
            {
                _barcodeButton.Visibility = Android.Views.ViewStates.Gone;
            }
        }

        async Task SearchBarEdited(object sender, TextView.EditorActionEventArgs e)
        {
            // Searches only for non-empty text and either the Done action or a key-up event, so a
            // hardware key press, whose down event fails the check, triggers one search. The cast
            // below throws if the Context is not a LogNutritionActivity.
            if (_foodSearchEditText.Text.Length > 0 &&
                (e.ActionId == ImeAction.Done || (e.Event != null && e.Event.Action == KeyEventActions.Up)))
            {
                // get rid of keyboard
                ((LogNutritionActivity)Context).DismissKeyboardFromAllViews();
                await DoSearch(_foodSearchEditText.Text);
            }
        }

        /// <summary>
        /// The same value goes to the view model and to the timeout log, so the two always agree.
        /// </summary>
        const int _searchTimeout = 10000;
        async Task DoSearch(string query)
        {
            // Outcomes: a non-null list fills the adapter, then OnSearchingEnded fires. A null
            // list fires only OnSearchError. A TimeoutException is logged and fires
            // OnSearchTimeout. Any other exception propagates. OnSearchingEnded fires only on
            // success, so callers that react to OnSearchingStarted must also handle the error and
            // timeout callbacks.
            if (query.Length > 0)
            {
                if (ViewModel != null)
                {

                    try
                    {
                        if (null != OnSearchingStarted)
                        {
                            OnSearchingStarted();
                        }
                        List<bellalio.FoodSearchFormatted.FoodDetails> foods = await ViewModel.SearchForFoodByString(query, _searchTimeout);
                        if (foods != null)
                        {
                            OnFoodStuffsFound(foods);
                            SearchEnded();
                        }
                        else 
                        {
                            SearchErroredOut();
                        }                        
                    }
                    catch (TimeoutException)
                    {
                        APIRequest.LogTimeout("SearchForFoodByString", _searchTimeout);
                        SearchTimedOut();
                    }
            
                }
                else
                {
                    // This throws only for a non-empty query, because empty queries return
                    // earlier.
                    throw new Exception("ViewModel must not be null. be sure to set it");
                }
            }
        }

        void SearchTimedOut()
        {
            if (null != OnSearchTimeout)
            {
                OnSearchTimeout();
            }
        }

        void SearchEnded()
        {
            if (null != OnSearchingEnded)
            {
                OnSearchingEnded();
            }
        }


        void SearchErroredOut()
        {
            if (null != OnSearchError)
            {
                OnSearchError();
            }
        }

        void OnFoodStuffsFound(List<bellalio.FoodSearchFormatted.FoodDetails> foundFoods)
        {           
            _adapter.Foods = foundFoods;          
        }

        void SelectFoodSearchItem(FoodSearchItemSelectionEventArgs args)
        {

            // Copying the delegate first keeps it from becoming null between the check and the
            // call. The sender passed on is this view.
            var handler = OnFoodSearchItemSelected;
            if (handler != null)
                handler(this, args);
        }

        /// <summary>
        /// Carries the chosen food details. They can be set only through the constructor.
        /// </summary>
        public class FoodSearchItemSelectionEventArgs : EventArgs
        {
            public FoodSearchItemSelectionEventArgs(bellalio.FoodSearchFormatted.FoodDetails foodDetails)
            {
                FoodDetails = foodDetails;
            }

            public bellalio.FoodSearchFormatted.FoodDetails FoodDetails
            {
                get;
                private set;
            }
        }
    }
}

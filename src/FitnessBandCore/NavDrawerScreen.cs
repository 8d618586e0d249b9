/*
 * Hosts the navigation drawer and forwards view building, buttons, profile info and the profile
 * picture to a NavDrawerViewManager. OnAttach must run before OnCreateView because the manager is
 * built from the Model created there, an order Android's fragment lifecycle provides. While the
 * drawer is visible, it refreshes profile info, fetching user details first when no full name is
 * known. During that time it also listens for sign-out and user-details messages, and it stops
 * listening when hidden.
 */
using System;
using System.Text;

using bellalio;
using FitnessBandAndroid;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.App;

namespace FitnessBandCore
{
    public class NavDrawerScreen : FitnessBandFragment
    {
        public static readonly int BUTTON_HEIGHT = 50;
        public static readonly int BTM_BUTTON_HEIGHT = 70;

        private NavDrawerViewManager _navDrawerManager;

        public NavDrawerScreenModel Model { get; set; }

        private bool IsProfilePicLoaded = false;

        public NavDrawerScreen()
        {

        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            // The cast throws InvalidCastException if the hosting activity is not a
            // NavigationDrawerActivity.
            Model = new NavDrawerScreenModel(activity, FragmentManager, (NavigationDrawerActivity)Activity, BusinessLayer);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _navDrawerManager = new NavDrawerViewManager(Activity, Model, BusinessLayer);
            return _navDrawerManager.CreateView(inflater);
        }

        public void PopulateProfileInfo()
        {
            _navDrawerManager.PopulateProfileInfo();
        }

        private void SetProfileImage(CrossImage image)
        {
            _navDrawerManager.SetProfileImage(image);
        }

        private void AddButtonsToScreen()
        {
            _navDrawerManager.AddButtonsToScreen();
        }
        #region LIFECYCLE

        protected override void OnLoad()
        {
            AddButtonsToScreen();
        }

        protected override void OnAppear(bool animated)
        {
            if (BusinessLayer == null) return;

            // A null full name means details are not loaded yet, so they are fetched and the
            // profile info is populated from the callback instead of immediately.
            if (BusinessLayer.GetUserFullName() == null)
            {
                BusinessLayer.GetUserDetails((response) =>
                {
                    PopulateProfileInfo();
                });
            }
            else
            {
                PopulateProfileInfo();
            }

            // Registered on every appear and removed in OnDisappear, so these messages are handled
            // only while the drawer is showing.
            MessageManager.AddListener(this, OnUserSignOut, "USER_SIGNED_OUT");
            MessageManager.AddListener(this, OnUserDetailsResponse, "USER_DETAILS_RESPONSE");
        }

        protected override void OnDisappear(bool animated)
        {
            base.OnDisappear(animated);
            MessageManager.RemoveListener(this, "USER_SIGNED_OUT");
            MessageManager.RemoveListener(this, "USER_DETAILS_RESPONSE");
        }
        #endregion

        #region PROFILE PIC
        /// <summary>
        /// Uses the stored profile picture URL when present; otherwise it asks for the large
        /// profile image, saves its URL and loads it only if saving succeeds.
        /// </summary>
        private void LoadProfilePicFromWeb()
        {
            if (!SyncingLayer.Instance.IsAuthenticated()) return;

            var URI = SyncingLayer.Instance.UserSession.User.ProfilePicUrl;

            if (URI == null || URI.Length == 0)
            {
                SyncingLayer.Instance.GetUserProfile(SyncingLayer.Instance.UserSession.UserId, "large", (string user, Uri url) =>
                {
                    if (url != null && SyncingLayer.Instance.SaveUserProfilePic(url.ToString()))
                    {
                        LoadProfilePicFromWeb(url.ToString());
                    }
                });
            }
            else
            {
                LoadProfilePicFromWeb(URI);
            }
        }

        private void LoadProfilePicFromWeb(string url)
        {
            // Null or empty URLs are ignored; a downloaded image is handed to the view manager on
            // the main thread.
            if (url == null || url.Length == 0) return;

            ImageHelper.GetImageAtUrl(new Uri(url), (callback) =>
                {
                    if (callback != null)
                    {
                        CrossImage image = new CrossImage(callback);
                        RunOnMainThread(() => SetProfileImage(image));
                    }
                });
        }
        #endregion

        private string GetUserNameText()
        {
            string text = BusinessLayer.GetUserFullName();

            if (text != null)
            {
                // Puts each name part on its own line, e.g. "First Last" becomes "First\nLast".
                text = text.Replace(" ", "\n");
            }
            else
            {
                text = Vernacular.Catalog.GetString("Not logged in");
            }

            return text;
        }

        private void OnUserSignOut(object obj)
        {
            // Resets the loaded flag and passes a null image to the view manager.
            IsProfilePicLoaded = false;
            SetProfileImage(null);
        }

        private void OnUserDetailsResponse(object obj)
        {
            if (obj != null)
            {
                IsProfilePicLoaded = false;
            }
        }
    }
}

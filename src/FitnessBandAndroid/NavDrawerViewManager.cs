using System;
using Android.Content;
using Android.Widget;
using Android.Views;
using System.Drawing;
using Android.App;
using Android.Graphics;
using bellalio;
using bellalioandroid;
using FitnessBandCore;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Vernacular;
using Android.Util;

namespace FitnessBandAndroid
{
    public class NavDrawerViewManager  
    {
	    // constants
	    private static readonly int BUTTON_HEIGHT = NavDrawerScreen.BUTTON_HEIGHT;
	    private static readonly int BTM_BUTTON_HEIGHT = NavDrawerScreen.BTM_BUTTON_HEIGHT;

	    TextView lblName;
	    ImageView imgProfileBackground;
	    ImageView imgProfilePic;
	    LinearLayout buttonLayout;
	    LinearLayout bottomButtonLayout;
	    View outerProfileImgBackground;
	    View innerProfileImgBackground;

	    NavDrawerScreenModel Model;
	    BusinessLayer BusinessLayer;
	    bool IsProfilePicLoaded;
	    Activity Activity;

        public NavDrawerViewManager(Activity _activity, 
                                     NavDrawerScreenModel _model, 
                                     BusinessLayer _layer)
        {
            Activity = _activity;
            Model = _model;
            BusinessLayer = _layer;
        }
        public View CreateView(LayoutInflater inflater)
        {
            View view = inflater.Inflate(Resource.Layout.NavDrawerScreen, null);
            view.Clickable = true;

            if (view != null)
            {
                lblName = view.FindViewById<TextView>(Resource.Id.NavDrawerName);

				imgProfileBackground = view.FindViewById<ImageView>(Resource.Id.NavDrawerProfileImageBackground);
				imgProfileBackground.Click += (sender, e) => 
				{
					DrawerNavigationCommand navCommand = new DrawerNavigationCommand(typeof(UserHistoryScreenActivity),Activity);
				   	navCommand.Execute ();
				};

				imgProfilePic = view.FindViewById<ImageView>(Resource.Id.NavDrawerProfileImage);

				buttonLayout = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutButtons);
				bottomButtonLayout = view.FindViewById<LinearLayout> (Resource.Id.BottomButtonsLayout);

				outerProfileImgBackground = view.FindViewById<View>(Resource.Id.outerProfileImageBackground);
				innerProfileImgBackground = view.FindViewById<View>(Resource.Id.innerProfileImageBackground);
            }

            return view;
        }

        public void PopulateProfileInfo()
        {
			// If the activity is not null (still active) and there is a user
            if (Activity != null && SyncingLayer.Instance.UserSession.User != null)
            {
				// run on the main thread (only the main thread is allowed to change UI objects)
				Activity.RunOnUiThread(() =>
				{
					// set the users name (will be null if they are not logged in)
					lblName.Text = GetUserNameText();

					// If the image has not already been loaded
                    if (!IsProfilePicLoaded)
                    {
						// set it to true so the default image is not repeatedly loaded
						IsProfilePicLoaded = true;

						// Set the Profile Image to the default male or female images
                        var padding = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip,
                            10, Activity.Resources.DisplayMetrics);
                        imgProfilePic.SetPadding(padding, padding, padding, padding);

                        // Set the standard image right away
                        if (BusinessLayer.UserIsMale())
                        {
                            imgProfilePic.SetImageResource(Resource.Drawable.defaultProfileImage);
                        }
                        else
                        {
                            imgProfilePic.SetImageResource(Resource.Drawable.defaultProfileImageF);
                        }
					}

					// Try to load the profile image from the web
					LoadProfilePicFromWeb();
				});
			}
		}

		private void LoadProfilePicFromWeb()
		{
			// Try to load the profile image

			// If there is no business layer or the user is not authenticated
            if (BusinessLayer == null || !BusinessLayer.IsAuthenticated())
			{
				// return
				return;
			}

			// if the user is null
			if (BusinessLayer.UserSession.User == null)
			{
				// return
				return;
			}

			// If the user has not specified a custom profile picture url
			if (BusinessLayer.UserSession.User.ProfilePicUrl == null || BusinessLayer.UserSession.User.ProfilePicUrl.Length == 0)
			{
				// get the profile picture for the user
				BusinessLayer.GetUserProfile(BusinessLayer.UserSession.UserId, "large", 
					delegate(string user, Uri url)
					{
						if (url != null && BusinessLayer.SaveUserProfilePic(url.ToString()))
						{
							LoadProfilePicFromWeb(url.ToString());
						}
					}
				);
			}
			else
			{
                // load the profile picture
				LoadProfilePicFromWeb(BusinessLayer.UserSession.User.ProfilePicUrl);
			}
		}

		private void LoadProfilePicFromWeb(string url)
		{
			// If the url is null or empty, return
			if (url == null || url.Length == 0)
			{
				// return
				return;
			}

			// get the image at the url
			ImageHelper.GetImageAtUrl(new Uri(url), 
				delegate( Android.Graphics.Bitmap callback )
				{
					// If the image was loaded successfully
					if (callback != null)
					{
						// create the cross image
						CrossImage image = new CrossImage(callback);

						// call to SetImage on the main thread
						Activity.RunOnUiThread( () =>
						{
							SetProfileImage(image);
						});
					}
					else
					{
						// There was an error loading the image, set IsProfilePicLoaded back to false
                        IsProfilePicLoaded = false;
					}
				});
		}

        public string GetUserNameText()
        {
			// string the user name text
			string userName = BusinessLayer.GetUserFullName();

			// if the name is not null
			if (userName != null)
			{
				// join the first name and last name with a newline symbol
				userName = userName.Replace(" ", "\n");
			}
			else
			{
				// The user is not logged in
				userName = Catalog.GetString("Not logged in");
			}

			// return the user name
			return userName;
        }

        public void SetProfileImage(CrossImage image)
        {
            if (image == null)
            {
                imgProfilePic.SetImageBitmap(null);
                IsProfilePicLoaded = false;
            }
            else
            {
                // clip the image into a circle
                Bitmap clippedImage = ImageHelper.CropBitmapToCircle(image.Image, innerProfileImgBackground.Width);

                if (clippedImage == null)
                {
                    IsProfilePicLoaded = false;
                    return;
                }

                // Remove padding
                imgProfilePic.SetPadding(0, 0, 0, 0);

                imgProfilePic.SetImageBitmap(clippedImage);
            }
        }

        public void AddButtonsToScreen()
        {
            foreach (NavDrawerButtonModel model in Model.ButtonModels)
            {
                LinearLayout ll = new LinearLayout(Activity);
                ll.Orientation = Orientation.Horizontal;
                ll.SetBackgroundColor(Activity.Resources.GetColor(Resource.Color.dark_gray));

                ImageView img = new ImageView(Activity);
                img.SetImageResource(model.ImageRes);
                img.SetScaleType(ImageView.ScaleType.FitCenter);
                ll.AddView(img);

                LinearLayout.LayoutParams imgParams = (LinearLayout.LayoutParams)img.LayoutParameters;
                var buttonHeight = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip,
                    BUTTON_HEIGHT, Activity.Resources.DisplayMetrics);
                imgParams.Height = buttonHeight;
                imgParams.Width = buttonHeight;
                var padding = buttonHeight / 3;
                img.SetPadding(padding, padding, padding, padding);
                
                TextView text = new TextView(Activity);
                text.Text = model.Title;
                text.SetTextSize(ComplexUnitType.Sp, 14);
                text.Typeface = ProximaNova.GetTypeface(Activity);
                text.SetTextColor(Activity.Resources.GetColor(Resource.Color.light_gray));
                text.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
                text.SetPadding((int)TypedValue.ApplyDimension(ComplexUnitType.Dip,
                    10, Activity.Resources.DisplayMetrics), 0, 0, 0);
                ll.AddView(text);

                LinearLayout.LayoutParams textParams = (LinearLayout.LayoutParams)text.LayoutParameters;
                textParams.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip,
                    BUTTON_HEIGHT, Activity.Resources.DisplayMetrics);

                ll.Click += (sender, e) => 
                {
                    model.Command.Execute();
                };

                buttonLayout.AddView(ll);

                LinearLayout.LayoutParams p = (LinearLayout.LayoutParams)ll.LayoutParameters;
                p.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip,
                    BUTTON_HEIGHT, Activity.Resources.DisplayMetrics);
                p.BottomMargin = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip,
                    1, Activity.Resources.DisplayMetrics);
            } 

            LinearLayout linLayout1 = new LinearLayout(Activity);
            linLayout1.WeightSum = 2;
            bottomButtonLayout.AddView(linLayout1);

            ImageButton settingsButton = new ImageButton(Activity);
            settingsButton.SetImageResource(Model.SettingsBtnModel.ImageRes);
            settingsButton.SetBackgroundColor(Activity.Resources.GetColor(Resource.Color.dark_gray));
            settingsButton.SetScaleType(ImageView.ScaleType.FitCenter);
            var btmButtonHeight = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip,
                BUTTON_HEIGHT, Activity.Resources.DisplayMetrics);
            var btmButtonPadding = btmButtonHeight / 2;
            settingsButton.SetPadding(btmButtonPadding, btmButtonPadding, btmButtonPadding, btmButtonPadding);

            settingsButton.Click += (sender, e) =>
            {
                Model.SettingsBtnModel.Command.Execute();
            };

            linLayout1.AddView(settingsButton);

            LinearLayout.LayoutParams p2 = (LinearLayout.LayoutParams)settingsButton.LayoutParameters;
            p2.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip,
                BTM_BUTTON_HEIGHT, Activity.Resources.DisplayMetrics);
            p2.Weight = 1;
            p2.RightMargin = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip,
                1, Activity.Resources.DisplayMetrics);
            p2.TopMargin = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip,
                1, Activity.Resources.DisplayMetrics);

            ImageButton helpButton = new ImageButton(Activity);
            helpButton.SetImageResource(Model.HelpBtnModel.ImageRes);
            helpButton.SetBackgroundColor(Activity.Resources.GetColor(Resource.Color.dark_gray));
            helpButton.SetScaleType(ImageView.ScaleType.FitCenter);
            helpButton.SetPadding(btmButtonPadding, btmButtonPadding, btmButtonPadding, btmButtonPadding);

            helpButton.Click += (sender, e) =>
            {
                Model.HelpBtnModel.Command.Execute();
            };

            linLayout1.AddView(helpButton);

            LinearLayout.LayoutParams params3 = (LinearLayout.LayoutParams)helpButton.LayoutParameters;
            params3.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip,
                (BTM_BUTTON_HEIGHT - 1), Activity.Resources.DisplayMetrics);
            params3.TopMargin = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip,
                1, Activity.Resources.DisplayMetrics);
            params3.Weight = 1;
        }
    }
}

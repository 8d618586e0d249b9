/*
 * Opens a Facebook web-view login fragment in the current activity, passing the requested
 * permissions and the result callback through to it.
 */
using System;
using System.Linq;
using Android.OS;

using bellalio;
using FitnessBandAndroid;
using Android.Widget;

namespace FitnessBandCore
{
    public class FacebookLoginCommand : Command
    {
        private string[] Permissions;
        private Action<string> Callback;
        private CrossScreen Screen;

        public FacebookLoginCommand(string[] permissions, Action<string> callback, CrossScreen screen)
        {
            Permissions = permissions;
            Callback = callback;
            Screen = screen;
        }

        public override void Execute()
        {
            // Does nothing unless the screen's activity is a BaseFitnessBandActivity, whose
            // content layout receives the fragment.
            if (Screen.Activity is BaseFitnessBandActivity)
            {
                BaseFitnessBandActivity activity = Screen.Activity as BaseFitnessBandActivity;
                // Permissions are joined with commas, e.g. { "email", "public_profile" } becomes
                // "email,public_profile".
                FBWebViewAuthFragment fragment = new FBWebViewAuthFragment("YOUR_FACEBOOK_APP_ID", string.Join(",", Permissions), 
                                                                           Screen, Callback);
                activity.FragmentManager.BeginTransaction().Replace(Resource.Id.contentBaseLayout, fragment).AddToBackStack(null).Commit();
            }
        }
    }
}

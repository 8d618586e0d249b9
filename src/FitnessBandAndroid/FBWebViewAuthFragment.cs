/*
 * Runs a Facebook token-style login inside a WebView hosted by a fragment. OnCreate builds the
 * login URL from the app id and permissions given to the constructor, and OnCreateView loads it.
 * FBWebClient checks every finished page for the OAuth redirect. On the first one it finds, it
 * passes the access token, or null on failure, to the caller's callback and then pops the fragment
 * back stack. FBWebChromeClient forwards page-load progress to the hosting activity. The
 * constructor must run before OnCreate, because the URL is built there from the stored arguments.
 */
using System;
using Facebook;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Webkit;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using bellalio;

namespace FitnessBandAndroid
{
    public class FBWebViewAuthFragment : Fragment
    {
        private FacebookClient fb;
        private string url;
        private string AppId;
        private string ExtendedPermissions;
        private CrossScreen Screen;
        private Action<string> Callback;

        public FBWebViewAuthFragment(String appId, String extendedPermissions, CrossScreen screen, Action <String> callback)
        {
            this.AppId = appId;
            this.ExtendedPermissions = extendedPermissions;
            this.Callback = callback;
            this.Screen = screen;

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // fb has to exist before GetFacebookLoginUrl runs, because that method calls
            // fb.GetLoginUrl.
            fb = new FacebookClient ();

            url = GetFacebookLoginUrl(this.AppId, this.ExtendedPermissions);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            WebView webView = new WebView(this.Activity);

            //Enable javascript and help the website create a better mobile view
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.SetSupportZoom(true);
            webView.Settings.BuiltInZoomControls = true;
            webView.Settings.LoadWithOverviewMode = true;

            //Set scroll properties
            webView.ScrollBarStyle = ScrollbarStyles.OutsideOverlay;
            webView.ScrollbarFadingEnabled = true;
            webView.VerticalScrollBarEnabled = true;
            webView.HorizontalScrollBarEnabled = true;

            //This will show a progress bar while the site loads up in the webview
            webView.SetWebViewClient(new FBWebClient(this));
            webView.SetWebChromeClient(new FBWebChromeClient(this));

            webView.LoadUrl(url);

            return webView;
        }


        /// <summary>
        /// response_type "token" asks for the access token to come back in the redirect to the
        /// fixed login_success page, which FBWebClient parses. scope is added only when permissions
        /// are non-empty, so null or "" requests the default permissions.
        /// </summary>
        private string GetFacebookLoginUrl(string appId, string extendedPermissions)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["client_id"] = appId;
            parameters["redirect_uri"] = "https://www.facebook.com/connect/login_success.html";
            parameters["response_type"] = "token";
            parameters["display"] = "touch";

            //If we have extended permissions the we will need to add them
            if (!String.IsNullOrEmpty(extendedPermissions))
            {
                parameters["scope"] = extendedPermissions;
            }
            return fb.GetLoginUrl(parameters).AbsoluteUri;
        }


        private class FBWebClient : WebViewClient
        {
            private FBWebViewAuthFragment ParentFragment;
            /// <summary>
            /// Counts navigations in flight. ShouldOverrideUrlLoading adds one, OnPageStarted
            /// raises it to at least 1, and OnPageFinished takes one away. The progress indicator
            /// is hidden once the count drops to zero or below.
            /// </summary>
            int running = 0;
            /// <summary>
            /// Latches after the first parsed OAuth redirect, so the callback and back-stack pop
            /// happen once even if the redirect page finishes loading again.
            /// </summary>
            bool receivedFacebookResult = false;
            object locker = new object ();
            public FBWebClient(FBWebViewAuthFragment parentFragment)
            {
                this.ParentFragment = parentFragment;
            }

            public override void OnPageStarted(WebView view, string url, Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
                running = Math.Max (running, 1);
            }

            public override void OnPageFinished(WebView view, string url)
            {     
                lock (locker) {
                    base.OnPageFinished (view, url);

                    // The pre-decrement means a lone page load (0 raised to 1, then back to 0)
                    // hides the progress indicator.
                    if (--running <= 0) {
                        if (ParentFragment.Screen.Activity is BaseFitnessBandActivity) {
                            ParentFragment.Screen.HideProgress ();
                        }
                    }
                    var fb = new FacebookClient ();
                    FacebookOAuthResult oauthResult;
                    // TryParseOAuthCallbackUrl returns false for ordinary pages, so only the
                    // redirect URL reaches the result handling.
                    if (!receivedFacebookResult && fb.TryParseOAuthCallbackUrl (new Uri (url), out oauthResult)) {
                        receivedFacebookResult = true;
                        Logger.L ("on page finished: oauthResult success: " + oauthResult.IsSuccess, "OnPageFinished", 122);
                        if (oauthResult.IsSuccess) {
                            fb = new FacebookClient (oauthResult.AccessToken);
                            LoginSucceded (oauthResult.AccessToken);
                        } else {
                            // A parsed but unsuccessful result, such as the user declining, is
                            // reported through the same path with a null token.
                            LoginSucceded (null);
                        }
                    }
                }
            }

            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                // Each redirect or link counts as a pending load, so the progress indicator stays
                // up until that page finishes too.
                ++running;
                // Loads every navigation in this same WebView. Returning true tells the WebView
                // that the load has already been handled here.
                view.LoadUrl(url);
                return true;
            }
            private void LoginSucceded(String accessToken)
            {
                // The callback runs before the pop, while the fragment is still attached. The pop
                // is skipped when the fragment no longer has a FragmentManager.
                this.ParentFragment.Callback.Invoke(accessToken);
                if (this.ParentFragment.FragmentManager != null) {
                    this.ParentFragment.FragmentManager.PopBackStack ();
                }
            }
        }

        private class FBWebChromeClient : WebChromeClient
        {
            private Android.App.Fragment ParentFragment;

            public FBWebChromeClient(Android.App.Fragment parentActivity)
            {
                ParentFragment = parentActivity;
            }

            public override void OnProgressChanged(WebView view, int newProgress)
            {
                if (ParentFragment.Activity != null)
                {
                    // WebView progress runs from 0 to 100 and activity progress from 0 to 10000,
                    // hence the ×100; for example, 50 becomes 5000.
                    ParentFragment.Activity.SetProgress(newProgress * 100);
                }
            }
        }
    }
}

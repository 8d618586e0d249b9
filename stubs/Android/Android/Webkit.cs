// Stand-in for Android.Webkit: a WebView keeps the URL (or the page text) it was given and calls its
// clients' page callbacks (started, progress 100, finished) on the UI thread; no page is fetched or
// drawn.
using Android.Content;
using Android.Util;

namespace Android.Webkit
{
	public class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
		public bool BuiltInZoomControls { get; set; }
		public bool LoadWithOverviewMode { get; set; }
		public bool SupportZoom { get; private set; }
		public void SetSupportZoom (bool support) { SupportZoom = support; }
	}

	public class WebViewClient : Java.Lang.Object
	{
		public virtual void OnPageStarted (WebView view, string url, Android.Graphics.Bitmap favicon) { }
		public virtual void OnPageFinished (WebView view, string url) { }
		public virtual bool ShouldOverrideUrlLoading (WebView view, string url) { return false; }
	}

	public class WebChromeClient : Java.Lang.Object
	{
		public virtual void OnProgressChanged (WebView view, int newProgress) { }
	}

	public class WebView : Android.Views.ViewGroup
	{
		WebViewClient client = new WebViewClient ();
		WebChromeClient chrome = new WebChromeClient ();

		public WebView (Context context) : base (context) { }
		public WebView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public WebSettings Settings { get; } = new WebSettings ();
		public string Url { get; private set; }
		public Android.Views.ScrollbarStyles ScrollBarStyle { get; set; }
		public bool ScrollbarFadingEnabled { get; set; }
		public bool VerticalScrollBarEnabled { get; set; }
		public bool HorizontalScrollBarEnabled { get; set; }

		public void SetWebViewClient (WebViewClient client) { this.client = client ?? new WebViewClient (); }
		public void SetWebChromeClient (WebChromeClient client) { chrome = client ?? new WebChromeClient (); }

		/// <summary>The page given as text (LoadData), shown as it is.</summary>
		public string Data { get; private set; }

		public void LoadData (string data, string mimeType, string encoding)
		{
			Data = data;
			LoadUrl ("data:" + mimeType + "," + System.Uri.EscapeDataString (data ?? ""));
		}

		/// <summary>The page given as text, with the base URL that its links are read against.</summary>
		public void LoadDataWithBaseURL (string baseUrl, string data, string mimeType, string encoding, string historyUrl)
		{
			LoadUrl (baseUrl ?? "about:blank");
			Data = data;
		}

		public void LoadUrl (string url)
		{
			Url = url;
			if (!url.StartsWith ("data:"))
				Data = null;
			Post (() => {
				client.OnPageStarted (this, url, null);
				chrome.OnProgressChanged (this, 100);
				client.OnPageFinished (this, url);
			});
		}

		/// <summary>The page shown goes on to url by itself (a link, a form, a redirect): the client is asked first whether it takes the load over.</summary>
		public void Navigate (string url)
		{
			if (!client.ShouldOverrideUrlLoading (this, url))
				LoadUrl (url);
		}
	}
}

namespace Android.Views
{
	public enum ScrollbarStyles { InsideOverlay = 0, InsideInset = 0x1000000, OutsideOverlay = 0x2000000, OutsideInset = 0x3000000 }
}

// Stand-in for Android.Text.Html, the underline span and the link movement method: FromHtml keeps
// the text without its tags, with each link's address as a URLSpan over its text; an underline is
// a span that holds nothing; a TextView with the link movement method follows its links when tapped.
using System.Text.RegularExpressions;

namespace Android.Text
{
	public static class Html
	{
		public static SpannableString FromHtml (string source)
		{
			var text = new System.Text.StringBuilder ();
			var links = new System.Collections.Generic.List<(string url, int start, int end)> ();
			int at = 0;
			foreach (Match m in Regex.Matches (source, "<a\\s+href=\"([^\"]*)\"\\s*>(.*?)</a>", RegexOptions.Singleline)) {
				text.Append (Regex.Replace (source.Substring (at, m.Index - at), "<[^>]+>", ""));
				int start = text.Length;
				text.Append (Regex.Replace (m.Groups [2].Value, "<[^>]+>", ""));
				links.Add ((m.Groups [1].Value, start, text.Length));
				at = m.Index + m.Length;
			}
			text.Append (Regex.Replace (source.Substring (at), "<[^>]+>", ""));
			var result = new SpannableString (System.Net.WebUtility.HtmlDecode (text.ToString ()));
			foreach (var (url, start, end) in links)
				result.SetSpan (new Android.Text.Style.URLSpan (url), start, end, 0);
			return result;
		}
	}
}

namespace Android.Text.Style
{
	public class UnderlineSpan : CharacterStyle
	{
	}

	public class URLSpan : CharacterStyle
	{
		public URLSpan (string url) { URL = url; }
		public string URL { get; }
	}
}

namespace Android.Text.Method
{
	public interface IMovementMethod
	{
	}

	public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
	{
		public static IMovementMethod Instance { get; } = new LinkMovementMethod ();
	}
}

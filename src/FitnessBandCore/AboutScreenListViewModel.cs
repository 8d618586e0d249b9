/*
 * Builds the rows and title of an About screen from a JSON array of sections, where each section
 * has a "title" and a "content" array of entries with their own "title" and "content". Section -1
 * stands for the root page, which lists every top-level title plus three fixed rows. Any other
 * index within the array lists that section's child titles, and an index at or past the end marks
 * the screen as compliance. GetHTMLContent later turns one child's content strings into an HTML
 * list.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Linq;
using bellalio;
using Vernacular;
using Android.Content;
using Android.OS;
using Android.Content.PM;

namespace FitnessBandCore
{
	public class AboutScreenListViewModel
	{
		/// <summary>
		/// Defaults to 0 in the one-argument constructor, which is therefore not the root page.
		/// </summary>
		private readonly int section;
		private BusinessLayer _businessLayer;

		//for debug mode 
		public static bool shouldShowDebug = false;

		//for compliance mode
		public bool isCompliance = false;

		//constants
		public const int staticRows = 3;
		private string aboutJson;
		private JArray jsonArray;
		private Context context;

		List<string> aboutSections = new List<string>();

		/// <summary>
		/// Only parses the JSON and never runs ProcessJsonSection, so AboutSections stays empty and
		/// Title null until that method is called.
		/// </summary>
		public AboutScreenListViewModel (string aboutJson)
		{
			this.aboutJson = aboutJson;
			LoadAboutJson ();
		}

		public AboutScreenListViewModel (int section, string aboutJson, BusinessLayer _businessLayer, Context context)
		 {
			this.section = section;
			this.aboutJson = aboutJson;
			this._businessLayer = _businessLayer;
			this.context = context;
			LoadAboutJson ();
			ProcessJsonSection ();
		}

		/// <summary>
		/// Leaves context null, so AddStaticTitles falls back to the application context.
		/// </summary>
		public AboutScreenListViewModel (int section, string aboutJson, BusinessLayer _businessLayer) {
			this.section = section;
			this.aboutJson = aboutJson;
			this._businessLayer = _businessLayer;
			LoadAboutJson ();
			ProcessJsonSection ();
		}
		public bool ShouldShowDebug{
			get{
				return shouldShowDebug;
			}
			set {
				shouldShowDebug = value;
			}
		}

		public int StaticRows{
			get{
				return staticRows;
			}
		}

		public int Section {
            get {
                return section;
            }
        }

		public List<string> AboutSections {
			get {
				return aboutSections;
			}
		}

		public string Title{
			get;
			set;
		}

		public void LoadAboutJson() {
			jsonArray = JArray.Parse(aboutJson);
		}

		public void ProcessJsonSection()
		{	
			if (jsonArray == null) {
				LoadAboutJson ();
			}

			// Section -1 is always below the count, so the root page always takes this branch.
			// Titles are appended without clearing the list, so a second call adds them again.
			if (IsRootPage() && section < jsonArray.Count) {
				//First fill the root level sections
				for (int jsonCount = 0; jsonCount < jsonArray.Count; jsonCount++) 
				{
					aboutSections.Add(jsonArray[jsonCount]["title"].ToString());
				}
				AddStaticTitles ();
				Title = Catalog.GetString ("ABOUT", null);
			} else if (!IsRootPage() && section < jsonArray.Count) {
				for (int jsonCount = 0; jsonCount < ((JArray)jsonArray[section]["content"]).Count; jsonCount++) 
				{
					aboutSections.Add(jsonArray[section]["content"][jsonCount]["title"].ToString());
				}
				Title = jsonArray [section]["title"].ToString();
			} else {
				// Reached when section is at or past the array end. With two JSON entries, section
				// 2 (the index "Compliance Symbols" gets in the root list) sets isCompliance.
				isCompliance = true;
			}
		}

		public string GetHTMLContent(int section, int row, out string title)
		{
			// Each content entry becomes a string and is wrapped by HTMLString, so ["a","b"] gives
			// "<ul><li>a</li><li>b</li></ul>" and an empty array gives "<ul></ul>". The section
			// argument hides the field of the same name.
			List<string> sectionContent = jsonArray [section] ["content"] [row] ["content"].Select (arg => arg.ToString ()).ToList ();
			title = jsonArray [section] ["content"] [row] ["title"].ToString ();

			return HTMLString (sectionContent);
		}

		/// <summary>
		/// method to go through the passed in array of content to be displayed and wrap
		/// each entry as a list item inside an unordered list.
		/// </summary>
		/// <returns>The H tml string.</returns>
		/// <param name="sectionContent">Section content.</param>
		private string HTMLString(List<string> sectionContent)
		{
			//set the base html string to ul tags 
			string htmlString = "<ul>";
			foreach (var arg in sectionContent) {
				htmlString += "<li>" + arg + "</li>";
			}
			htmlString += "</ul>";
			return htmlString;
		}

		public bool IsRootPage()
		{
			return section == -1;
		}

		public bool CurrentSectionHasChildren()
		{
			return IsRootPage();
		}

		public void AddStaticTitles()
		{
			//set static titles
			aboutSections.Add("Compliance Symbols");
			// The three rows added here match staticRows. The version names come from the package
			// manager and the business layer, and the business layer must be set.
			Context ctx = this.context ?? Android.App.Application.Context;
			PackageInfo packInfo = ctx.PackageManager.GetPackageInfo (ctx.PackageName, 0);
			aboutSections.Add("App Version: " + packInfo.VersionName);
			aboutSections.Add("Band Version: " + this._businessLayer.GetDeviceVersionNum());
		}
	}
}

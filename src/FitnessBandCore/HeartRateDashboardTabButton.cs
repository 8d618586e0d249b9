/*
 * Draws one hour tab for the heart rate dashboard. The tab has a text label and a selection
 * indicator, and its colours switch between selected and unselected looks. Assigning TabSelected
 * binds one click action, replacing any earlier one. Callers switch tabs with EnableTab and
 * DisableTab, which only change colours and the indicator's visibility. ChartType is a plain
 * property callers can use to tell tabs apart.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Util;
using Android.Widget;
using bellalio;
using System.Drawing;

namespace FitnessBandCore
{
	public class HeartRateDashboardTabButton : RelativeLayout, IHeartRateDashboardTabButton
	{
		TextView hourText;
		View selectedTabView;
		/// <summary>
		/// Holds the wrapper handlers made by TabSelected, since a handler can only be unsubscribed
		/// from Click through the same delegate instance.
		/// </summary>
		List<EventHandler> tabSelectedEventHandlers = new List<EventHandler> ();

		readonly CrossColor ENABLED_BACKGROUND_COLOR = CrossColor.FromRGB (245, 245, 245);
		readonly CrossColor ENABLED_TEXT_COLOR = CrossColor.FromRGB (66, 66, 66);
		readonly CrossColor DISABLED_BACKGROUND_COLOR = CrossColor.FromRGB (250, 250, 250);
		readonly CrossColor DISABLED_TEXT_COLOR = CrossColor.FromRGB (155, 155, 155);
		readonly CrossColor SELECTED_TAB_COLOR = CrossColor.FromRGB (148, 148, 148);

		public HeartRateDashboardTabButton (Context context) : base (context)
		{
			Initialize (context);
		}

		public HeartRateDashboardTabButton (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize (context);
		}
		        
		public HeartRateDashboardTabButton (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			Initialize (context);
		}

		/// <summary>
		/// Write-only: each assignment first unsubscribes and forgets every earlier wrapper, so a
		/// click runs only the latest action.
		/// </summary>
		public Action TabSelected { 
			set {
				// Iterating over a copy allows removing entries from the list inside the loop
				// without breaking the enumeration.
				foreach (var listener in tabSelectedEventHandlers.ToArray()) {
					Click -= listener;
					tabSelectedEventHandlers.Remove(listener);
				}

				var eventHandler = new EventHandler((sender, e) => {
					value();
				});

				tabSelectedEventHandlers.Add(eventHandler);

				this.Click += eventHandler;
			} 
		}

		void Initialize (Context context)
		{
			Inflate (context, Resource.Layout.heart_rate_dashboard_tab_button, this);

			hourText = FindViewById<TextView>(Resource.Id.hour_text);
			selectedTabView = FindViewById(Resource.Id.selected_tab);

			selectedTabView.SetBackgroundColor ((Android.Graphics.Color)SELECTED_TAB_COLOR);
		}

		public void SetText (string text) 
		{
			hourText.Text = text;
		}

        /// <summary>
        /// Shows the selected look: the darker background and text, plus the visible indicator bar.
        /// </summary>
        public void EnableTab()
        {
			this.SetBackgroundColor ((Android.Graphics.Color)ENABLED_BACKGROUND_COLOR);
			selectedTabView.Visibility = ViewStates.Visible;
			hourText.SetTextColor ((Android.Graphics.Color)ENABLED_TEXT_COLOR);
        }

        public void DisableTab()
        {
			this.SetBackgroundColor ((Android.Graphics.Color)DISABLED_BACKGROUND_COLOR);
			// Invisible rather than Gone keeps the indicator's space, so the tab keeps its height
			// when unselected.
			selectedTabView.Visibility = ViewStates.Invisible;
			hourText.SetTextColor ((Android.Graphics.Color)DISABLED_TEXT_COLOR);
        }

        public HeartRateChartType ChartType { get; set; }
    }
}

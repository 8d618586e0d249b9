/*
 * A stats screen contract for main-thread dispatch, title styling, and building section containers
 * and labels.
 */
using System;
using bellalio;

namespace FitnessBandCore
{
	public interface IStatsScreen
	{
		bool Is4Inch();
		void RunOnMainThread(Action a);
		void SetTitle (String title);
		void SetTitleBackgroundColor (CrossColor color);
		StatsSectionViewContainer CreateStatsSection(CrossHorizontalScrollView scrollView, int index);
		/// <summary>
		/// The rectangle defaults to null, so callers may leave it out.
		/// </summary>
		CrossLabel CreateFontedCrossLabel(CrossRectF rectf = null);
	}
}

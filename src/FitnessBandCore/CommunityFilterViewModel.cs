/*
 * Describes a three-row filter list: a non-selectable header followed by Nutrition and Workout
 * rows. Row indices are cast directly to the Cells enum, so the enum's order defines the row
 * order. Each row's image shows whether its flag is set in the supplied filter options.
 */
using System;

using Vernacular;
using bellalio;


namespace FitnessBandCore
{
    public class CommunityFilterViewModel
	{
		public CommunityFilterViewModel ()
		{
		}

		/// <summary>
		/// The declaration order is the row order: index 0 is the header, 1 Nutrition and 2
		/// Workout.
		/// </summary>
		public enum Cells { PostTypes, Nutrition, Workout };

		public int CellCount { 
			get { 
				return Enum.GetValues(typeof (Cells)).Length; 
			}
		}

		public string GetCellText(int index)
		{
			string text = string.Empty;
			// An index outside 0 to 2 matches no case and returns an empty string.
			switch ((Cells) index)
			{
			case Cells.PostTypes:
				text = Catalog.GetString ("POST TYPES:");
				break;
			case Cells.Nutrition:
				text = Catalog.GetString ("Nutrition");
				break;
			case Cells.Workout:
				text = Catalog.GetString ("Workout/Activity");
				break;
			default:
				break;
			}
			return text;
		}

		public CrossImage SelectedImage { get; set; }
		public CrossImage UnselectedImage { get; set; }

		public CrossImage GetCellImage(int index, CommunityViewModel.CommunityFilterOptions filterSetup)
		{
			bool isShowsOption = false;
			switch ((Cells) index)
			{
			case Cells.Nutrition:
				isShowsOption = filterSetup.HasFlag (CommunityViewModel.CommunityFilterOptions.Nutrition);
				break;
			case Cells.Workout:
				isShowsOption = filterSetup.HasFlag (CommunityViewModel.CommunityFilterOptions.Workouts);
				break;
			default:
				break;
			}

			// The header and any unknown index always get the unselected image.
			return isShowsOption ? this.SelectedImage : this.UnselectedImage;
		}

		public bool IsCellEnabled(int index)
		{
			// Only the header row is disabled, and every other index counts as enabled.
			return ((Cells)index == Cells.PostTypes) ? false : true;
		}
    }
}

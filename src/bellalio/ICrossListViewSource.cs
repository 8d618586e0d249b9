/*
 * Data source for a sectioned list: rows are addressed by section and row, and the source supplies
 * counts, row heights, a key per cell, cell contents and optional section headers.
 */
namespace bellalio
{
	public interface ICrossListViewSource
	{
		int NumberOfRowsInSection (int section);

		int NumberOfSectionsInList();

		float HeightForRowInList(int section, int row);

		string GetKeyForCell(int section, int row);

		void PopulateListRow(int section, int row, ICrossListViewCell listCell);

		bool HasSectionHeader ();

        bool CountTableHeaderView ();
		
		CrossContainer SectionHeader (int section);

		float SectionHeaderHeight (int section);
	}
}

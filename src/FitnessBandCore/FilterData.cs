/*
 * A saved list filter row holding a user, a filter name and a long bitmask, built from any
 * IFilterData.
 */
using SQLite;

namespace FitnessBandCore
{
	public class FilterData 
	{
		public interface IFilterData
		{
			string FilterName { get; }

			string UserId { get; set; }

			long GetFilterMask ();

			void UnpackFilterData (FilterData obj);
		}

		public FilterData() {}

		/// <summary>
		/// Reads the mask once through GetFilterMask, so later changes to obj are not stored.
		/// </summary>
		public FilterData(IFilterData obj)
		{
			UserId = obj.UserId;
			FilterName = obj.FilterName;
			FilterMask = obj.GetFilterMask();
		}

		[PrimaryKey, AutoIncrement]
		public int		Id { get; set; }

		public string	UserId			{ get; set; }

		public string	FilterName		{ get; set; }

		public long	FilterMask		{ get; set; }

	}
}

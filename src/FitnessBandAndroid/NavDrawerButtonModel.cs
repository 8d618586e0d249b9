// A button of the navigation drawer: its icon, its title (none for the bottom buttons) and the command it runs.
namespace FitnessBandAndroid
{
	public class NavDrawerButtonModel : FitnessBandCore.ListItemModel
	{
		public NavDrawerButtonModel(int imageRes, string title, FitnessBandCore.Command command)
			: base(command)
		{
			ImageRes = imageRes;
			Title = title;
		}

		public int ImageRes
		{
			get;
			set;
		}

		public string Title
		{
			get;
			set;
		}
	}
}

/*
 * Editable text field contract with text, hint, colour and enabled state; GetFocus takes a
 * CrossScreen.
 */
namespace bellalio
{
	public interface ICrossTextField
	{
		string Text { get; set; }
		
		string Hint { get; set; }
		
		bool Enabled { get; set; }

        CrossColor TextColor { get; set; }

        void GetFocus(CrossScreen view);
	}
}

// A form's text field as the shared code sets it up (CrossFormTextField on Android): its error
// text, whether the keyboard corrects what is typed, and what the return key says.
namespace FitnessBandCore
{
    public enum FormTextFieldAutoCorrectionType
    {
        Auto,
        No,
        Yes
    }

    public enum FormTextFieldReturnKeyType
    {
        Go,
        Next,
        Search
    }

    public interface IFormTextField
    {
        string Error { get; set; }
        FormTextFieldAutoCorrectionType AutoCorrectionType { get; set; }
        FormTextFieldReturnKeyType ReturnKeyType { get; set; }
    }
}

/*
 * Wraps an Android EditText as a form field, exposing its error text, auto-correction setting,
 * return key action and editor-action event through platform-neutral types. Each property reads or
 * writes the wrapped TextView directly, so this object keeps no state of its own. The paired
 * static Convert overloads translate between InputTypes or ImeAction values and the form enums,
 * and the implicit operator lets an EditText be passed wherever this wrapper is expected.
 */
using System;
using System.Text;
using Android.Widget;
using bellalio;

namespace FitnessBandCore
{
    public class CrossFormTextField : CrossTextField, IFormTextField
    {
        public CrossFormTextField (EditText textField) : base(textField)
        {
        }

        #region Public Property Implementations
        public string Error {
            get {
                return ((TextView)this.TextField).Error;
            }
            set {
                ((TextView)this.TextField).Error = value;
            }
        }

        /// <summary>
        /// Only the no-suggestions and auto-correct bits are kept before converting. Exactly one
        /// set bit maps to No or Yes. If neither bit or both bits are set, the masked value matches
        /// no case and reads as Auto.
        /// </summary>
        public FormTextFieldAutoCorrectionType AutoCorrectionType {
            get {
                return CrossFormTextField.Convert(((TextView)this.TextField).InputType & (Android.Text.InputTypes.TextFlagNoSuggestions | Android.Text.InputTypes.TextFlagAutoCorrect));
            }
            // Both auto-correction bits are cleared before the new one is OR-ed in, so other input
            // type bits survive. Auto converts to 0, which leaves neither bit set.
            set {
                ((TextView)this.TextField).InputType = (((TextView)this.TextField).InputType & ~(Android.Text.InputTypes.TextFlagNoSuggestions | Android.Text.InputTypes.TextFlagAutoCorrect)) | CrossFormTextField.Convert(value);
            }
        }

        public FormTextFieldReturnKeyType ReturnKeyType {
            get {
                // The whole ImeOptions value is matched, not just its action bits, so anything
                // other than exactly Go, Next or Search reads as Next.
                return CrossFormTextField.Convert(((TextView)this.TextField).ImeOptions);
            }
            // Only the bits under ImeMaskAction are replaced, so other IME option flags are kept.
            // A key type with no case converts to 0, which leaves no action bits set.
            set {
                ((TextView)this.TextField).ImeOptions = (((TextView)this.TextField).ImeOptions & ~Android.Views.InputMethods.ImeAction.ImeMaskAction) | CrossFormTextField.Convert(value);
            }
        }
        #endregion

        /// <summary>
        /// Handlers are attached straight to the wrapped view's EditorAction event, so removing one
        /// takes the same delegate that was added.
        /// </summary>
        public event EventHandler<TextView.EditorActionEventArgs> ReturnClick {

            add {
                ((TextView)this.TextField).EditorAction += value;
            }
            remove {
                ((TextView)this.TextField).EditorAction -= value;
            }
        }

        #region Private Methods and Implicit Conversions

        public static FormTextFieldAutoCorrectionType Convert(Android.Text.InputTypes type) {
            switch (type) {
                case Android.Text.InputTypes.TextFlagNoSuggestions: return FormTextFieldAutoCorrectionType.No;
                case Android.Text.InputTypes.TextFlagAutoCorrect: return FormTextFieldAutoCorrectionType.Yes;
                default: return FormTextFieldAutoCorrectionType.Auto;
            }
        }
        public static Android.Text.InputTypes Convert(FormTextFieldAutoCorrectionType type) {
            switch (type) {
                case FormTextFieldAutoCorrectionType.No: return Android.Text.InputTypes.TextFlagNoSuggestions;
                case FormTextFieldAutoCorrectionType.Yes: return Android.Text.InputTypes.TextFlagAutoCorrect;
                default: return 0;
            }
        }

        public static FormTextFieldReturnKeyType Convert(Android.Views.InputMethods.ImeAction type) {
            switch (type) {
                case Android.Views.InputMethods.ImeAction.Go: return FormTextFieldReturnKeyType.Go;
                case Android.Views.InputMethods.ImeAction.Next: return FormTextFieldReturnKeyType.Next;
                case Android.Views.InputMethods.ImeAction.Search: return FormTextFieldReturnKeyType.Search;
                default: return FormTextFieldReturnKeyType.Next;
            }
        }
        public static Android.Views.InputMethods.ImeAction Convert(FormTextFieldReturnKeyType type) {
            switch (type) {
                case FormTextFieldReturnKeyType.Go: return Android.Views.InputMethods.ImeAction.Go;
                case FormTextFieldReturnKeyType.Next: return Android.Views.InputMethods.ImeAction.Next;
                case FormTextFieldReturnKeyType.Search: return Android.Views.InputMethods.ImeAction.Search;
                default: return 0;
            }
        }

        /// <summary>
        /// Each conversion builds a new wrapper around the same view.
        /// </summary>
        public static implicit operator CrossFormTextField(EditText textField) {
            return new CrossFormTextField(textField);
        }
        #endregion
    }
}

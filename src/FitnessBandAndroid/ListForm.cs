/*
 * Builds a scrolling vertical form from a FormListProvider. Each section becomes an optional
 * header, then one row view and a one-pixel separator per row, then an optional footer. Setting
 * ListProvider or calling ReloadData rebuilds every child, and the input fields gathered per
 * section in _formFields let provider updates write back into the matching EditText. Taps and
 * focus on a row go to EditField, which opens a keyboard, time picker, date dialog or custom
 * delegate depending on the row's input type. Edits are reported through OnValueChangedAtRow,
 * while autoChange mutes that event whenever the form rewrites a field itself.
 */
using System;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Runtime;
using Android.Text.Method;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views.InputMethods;
using Android.App;
using bellalio;
using Android.OS;
using FitnessBandCore;
using Android.Graphics;
using System.Collections.Generic;

namespace FitnessBandAndroid
{
    public sealed class ListForm : ScrollView
    {

        /// <summary>
        /// The field EditField last opened. EditField ignores repeat calls for this same field, and
        /// the picker callbacks reset it to null so the row can be opened again.
        /// </summary>
        EditText _currentField;

        public interface ListFormCustomInputDelegate
        {

            /// <summary>
            /// Called for rows of type Custom. The implementer calls valueCallback with the chosen
            /// value, which the form raises as OnValueChangedAtRow with a null Field before
            /// clearing the field's focus.
            /// </summary>
            void ShowCustomInput (int section, int row, Action<object> valueCallback);
        }

        public interface ListFormCustomRowRendererDelegate
        {

            /// <summary>
            /// Returning null falls back to the built-in cell. A non-null inputField is added to
            /// the section's list in _formFields.
            /// </summary>
            View GetCustomRow (IndexPath path, bool isRegularInput, out EditText inputField);
        }

        public event EventHandler<FormRowValueChangedEventArgs> OnValueChangedAtRow;
        public event EventHandler<RowEventArgs> OnNonFormInputRowClicked;

        /// <summary>
        /// Decimal numbers; Integer rows use the plain number class instead.
        /// </summary>
        InputTypes _numericInputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
        InputTypes _integerInputType = InputTypes.ClassNumber;
        InputTypes _textInputType = InputTypes.ClassText;
        LinearLayout _linearLayout;
        Context _context;
        FormListProvider _listProvider;
        /// <summary>
        /// While false, TextChanged handlers do not raise OnValueChangedAtRow. It is turned off
        /// around text the form writes itself.
        /// </summary>
        bool autoChange = true;
        /// <summary>
        /// When true, ConstructForm records header child positions, and headers are refreshed on
        /// focus loss and on Enter.
        /// </summary>
        public bool ShouldAutomaticallyUpdateHeaders;
        /// <summary>
        /// Child positions of header views in _linearLayout. UpdateHeaders treats list position i
        /// as section i.
        /// </summary>
        public List<int> HeadersIndexes;
        /// <summary>
        /// False while ConstructForm runs, so provider updates are ignored while _formFields is
        /// half built.
        /// </summary>
        bool _viewReady;

        /// <summary>
        /// One list of input fields per section, in build order. Rows that yield no field add no
        /// entry, so positions count only rows with fields.
        /// </summary>
        List<List<EditText>> _formFields = new List<List<EditText>> ();

        /// <summary>
        /// The ScrollView holds a single vertical LinearLayout that fills the width and wraps its
        /// height; every form row goes into it.
        /// </summary>
        public ListForm (Context context) : base (context)
        {

            SetBackgroundColor(CrossColor.White);

            _context = context;
            _linearLayout = new LinearLayout(context);
            AddView(_linearLayout, new ViewGroup.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent));
            _linearLayout.Orientation = Orientation.Vertical;
            HeadersIndexes = new List<int> ();
         
        }

        /// <summary>
        /// Layout attributes and styles are ignored; these constructors only delegate to the
        /// context constructor.
        /// </summary>
        public ListForm (Context context, Android.Util.IAttributeSet attrs) : this (context)
        {
        }

        public ListForm (Context context, Android.Util.IAttributeSet attrs, int defStyle) : this (context)
        {
        }

        /// <summary>
        /// The setter detaches from the previous provider before attaching to the new one, so the
        /// old provider no longer writes into this form. It then rebuilds the form at once.
        /// </summary>
        public FormListProvider ListProvider { 

            get { 
                return _listProvider; 
            }
            set {

                if (_listProvider != null) {
                    _listProvider.OnFormRowValueUpdated -= HandleOnFormRowValueUpdated;
                }

                _listProvider = value;
                _listProvider.OnFormRowValueUpdated += HandleOnFormRowValueUpdated;
                ConstructForm ();
            }
        }

        public ListFormCustomInputDelegate CustomInputDelegate { get; set; }
        public ListFormCustomRowRendererDelegate CustomRowRendererDelegate { get; set; }

        /// <summary>
        /// Writes the provider's text into the field at e.Section and e.Row. autoChange is left as
        /// it is, so for an enabled field this write also goes through the TextChanged handler.
        /// </summary>
        void HandleOnFormRowValueUpdated (object sender, FormListProvider.FormRowValueUpdateArgs e)
        {
            if (_viewReady) {
                var field = _formFields [e.Section] [e.Row];
                field.Text = e.Value;
            }
        }

        /// <summary>
        /// Does nothing until a provider is assigned.
        /// </summary>
        public void ReloadData ()
        {
            if (ListProvider != null) {
                ConstructForm ();
            }
        }

        /// <summary>
        /// currentIndex is the next child position. For example, a section with a header, two rows
        /// and no footer places the header at 0, rows at 1 and 3, separators at 2 and 4, and the
        /// next section starts at 5.
        /// </summary>
        void ConstructForm ()
        {

            // Starts a fresh list so positions from an earlier build do not remain. When the flag
            // is off, the caller's list is kept as is.
            if(ShouldAutomaticallyUpdateHeaders) {
                HeadersIndexes = new List<int> ();
            }

            _viewReady = false;

            _formFields.Clear ();
            _linearLayout.RemoveAllViews ();

            int currentIndex = 0;

            var layoutParms = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            // Separators are one pixel tall.
            var separatorParms = new LinearLayout.LayoutParams(LayoutParams.MatchParent, 1);

            for (int i = 0; i < ListProvider.GetSectionCount (); i++) {
                
                // A list is added for every section, even one with no input rows, so _formFields
                // stays indexed by section.
                _formFields.Add (new List<EditText> ());
                var headerView = BuildHeaderView (i);

                if (headerView != null) {
                    
                    _linearLayout.AddView (headerView, currentIndex, layoutParms);

                    if(ShouldAutomaticallyUpdateHeaders) {
                        HeadersIndexes.Add (currentIndex);
                    }

                    currentIndex++;
                }

                for (int j = 0; j < ListProvider.GetRowCount (i); j++) {

                    var isRegularInput = ListProvider.FormRowIsRegularInput(i, j);

                    EditText inputField;
                    var rowView = BuildRowView (new IndexPath (i, j),isRegularInput , out inputField);
                    _linearLayout.AddView (rowView, currentIndex, layoutParms);
                    // A separator follows every row, including the last row of a section, before
                    // the footer.
                    _linearLayout.AddView(GetSeparatorView(), currentIndex + 1, separatorParms);
                    currentIndex += 2;

                    if (inputField != null) {
                        _formFields [i].Add (inputField);
                    }
                }

                var footerView = BuildFooterView (i);

                if (footerView != null) {
                    _linearLayout.AddView (footerView, currentIndex, layoutParms);
                    currentIndex++;
                }
            }

            _viewReady = true;
        }

        /// <summary>
        /// Light grey line; the separatorParms passed to AddView are the layout params it ends up
        /// with.
        /// </summary>
        Android.Views.View GetSeparatorView ()
        {

            var ret = new LinearLayout (_context);
            ret.LayoutParameters = new FrameLayout.LayoutParams (FrameLayout.LayoutParams.MatchParent, 1);
            ret.SetBackgroundColor (new Android.Graphics.Color (211, 211, 211));
            return ret;
        }

        /// <summary>
        /// Null header text means no view and no HeadersIndexes entry. Empty text still produces a
        /// view, but without padding. Padding of 15dp on three sides and 8dp at the bottom is
        /// converted to pixels by screen density; at density 2.0 that is 30px and 16px.
        /// </summary>
        View BuildHeaderView (int section)
        {

            var headerText = ListProvider.GetSectionHeaderText (section);
            if (headerText != null) {

                var headerView = new ProximaTextView (Context);
                headerView.SetTextSize (Android.Util.ComplexUnitType.Sp, 12);
                headerView.Text = headerText;
                headerView.SetBackgroundColor(Context.Resources.GetColor(Android.Resource.Color.White));
                headerView.SetTextColor(Context.Resources.GetColor(Resource.Color.btnColor));

                if (!string.IsNullOrEmpty(headerView.Text))
                {
                    int padding = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 15, Context.Resources.DisplayMetrics);
                    int padding2 = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 15, Context.Resources.DisplayMetrics);
                    int padding3 = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 15, Context.Resources.DisplayMetrics);
                    int padding4 = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 8, Context.Resources.DisplayMetrics);
                    headerView.SetPadding(padding, padding2, padding3, padding4);
                }

                return headerView;
            }

            return null;
        }

        /// <summary>
        /// Mirrors BuildHeaderView, with 7dp top padding and 15dp on the other sides.
        /// </summary>
        View BuildFooterView (int section)
        {

            var footerText = ListProvider.GetSectionFooterText (section);

            if (footerText != null) {

                var footerView = new ProximaTextView (Context);
                footerView.SetTextSize (Android.Util.ComplexUnitType.Sp, 12);
                footerView.Text = footerText;
                footerView.SetBackgroundColor(Context.Resources.GetColor(Android.Resource.Color.White));
                footerView.SetTextColor(Context.Resources.GetColor(Resource.Color.btnColor));

                if (!string.IsNullOrEmpty(footerView.Text))
                {
                    int padding = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 15, Context.Resources.DisplayMetrics);
                    int padding2 = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 7, Context.Resources.DisplayMetrics);
                    int padding3 = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 15, Context.Resources.DisplayMetrics);
                    int padding4 = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 15, Context.Resources.DisplayMetrics);
                    footerView.SetPadding(padding, padding2, padding3, padding4);
                }

                return footerView;
            }

            return null;
        }

        /// <summary>
        /// The custom renderer wins when it returns a view, and its inputField is used as given.
        /// Otherwise the SimpleListFormCell layout is inflated with a title and a field.
        /// Non-regular rows hide the field and report no input field, while regular rows show the
        /// provider's detail text.
        /// </summary>
        View BuildRowView (IndexPath path,bool isRegularInput, out EditText inputField)
        {

            if (CustomRowRendererDelegate != null) {
                var customView = CustomRowRendererDelegate.GetCustomRow(path,isRegularInput,out inputField);
                if (customView != null) {
                    return customView;
                } 
            }

            var view = Inflate (Context, Resource.Layout.SimpleListFormCell, null);

            var titleLabel = view.FindViewById<TextView>(Resource.Id.cell_title);

            var field = view.FindViewById<ProximaEditText> (Resource.Id.field_input);

            //
            // Setting Titles
            //
            titleLabel.Text = ListProvider.GetTextForRow (path.Section, path.Row);
           

            if (!isRegularInput) {

                field.Focusable = false;
                field.Enabled = false;
                field.Visibility = ViewStates.Gone;

                inputField = null;
            } else {

                field.Text = ListProvider.GetDetailTextForRow (path.Section, path.Row);

                // Only enabled rows get edit handlers; disabled ones are made non-focusable below.
                if (ListProvider.FormRowIsEnabled (path.Section, path.Row)) {
                    // Every text change raises OnValueChangedAtRow with the current text as a
                    // string and the EditText as Field.
                    field.TextChanged += (sender, e) => {

                        if (autoChange) {
                            FormRowValueChanged (new FormRowValueChangedEventArgs (path.Section, path.Row, e.Text.ToString (), sender));
                        }

                    };

                    // On losing focus, the field is reset to the provider's detail text, so the
                    // provider controls the shown format once it has handled the value. autoChange
                    // is off so this rewrite is not reported back. Gaining focus opens the editor
                    // for the row's input type.
                    field.FocusChange += (object sender, View.FocusChangeEventArgs e) => {

                        if (!e.HasFocus) {

                            autoChange = false;
                            field.Text = ListProvider.GetDetailTextForRow (path.Section, path.Row);

                            if (ShouldAutomaticallyUpdateHeaders) {
                                UpdateHeaders ();
                            }

                            autoChange = true;

                        } else {
                            EditField (field, _listProvider.GetInputTypeForRow (path.Section, path.Row), path.Section, path.Row);
                        }
                    };
                    
                    // Refreshes headers on Enter without consuming the key.
                    field.SetOnKeyListener(new DoneKeyListener(this));
                } else {

                    field.Focusable = false;
                    field.Enabled = false;
                }

                inputField = field;
            }

            // A tap anywhere on the cell opens the editor for regular rows, enabled or not. Other
            // rows raise OnNonFormInputRowClicked.
            view.Click += (sender, e) => {

                if (isRegularInput) {
                    EditField (field, _listProvider.GetInputTypeForRow (path.Section, path.Row), path.Section, path.Row);
                } else {
                    NonInputRowClicked (new RowEventArgs (path.Section, path.Row));
                }
            };

            return view;
        }


        /// <summary>
        /// Reapplies the provider's header text to each stored header position, using list position
        /// i as the section number.
        /// </summary>
        public void UpdateHeaders ()
        {
            for (int i = 0; i < HeadersIndexes.Count; i++) {
                var _titleLabel = (_linearLayout.GetChildAt (HeadersIndexes [i]) as ProximaTextView);
                _titleLabel.Text = ListProvider.GetSectionHeaderText(i);
            }
        }

        /// <summary>
        /// Runs only for a field other than the one being edited, so a tap followed by the focus
        /// change it causes does not open the editor twice. Integer rows also get a digits-only key
        /// listener. Types with no matching keyboard class get InputTypes.Null. The input type is
        /// set with autoChange off, so any text event it causes is not reported.
        /// </summary>
        void EditField (EditText et, FormListProvider.RowItemInputType formInputType, int section, int row)
        {
            if (_currentField == null || et != _currentField) {

                _currentField = et;
                et.RequestFocus ();

                InputTypes iType;

                if (formInputType == FormListProvider.RowItemInputType.Numeric) {
                    iType = _numericInputType;

                } else if (formInputType == FormListProvider.RowItemInputType.Text) {
                    iType = _textInputType;

                } else if (formInputType == FormListProvider.RowItemInputType.Integer) {

                    iType = _integerInputType;
                    et.KeyListener = new DigitsKeyListener ();

                } else {

                    iType = InputTypes.Null;

                } 

                var savedAutoChange = autoChange;
                autoChange = false;
                et.InputType = iType;
                autoChange = savedAutoChange;

                InputMethodManager imm = (InputMethodManager)Context.GetSystemService (Context.InputMethodService);

                if (formInputType == FormListProvider.RowItemInputType.TimeSpan) {

                    // Opens a 24-hour picker at the stored hours and minutes. The choice is
                    // reported as total minutes in an int; for example, 7:30 gives 7*60+30 = 450.
                    // With no stored value nothing opens, and _currentField is reset so the row
                    // can be tapped again.
                    var t = ListProvider.GetTimeSpanForRow (section, row);

                    if (t.HasValue) {

                        var hour = t.Value.Hours;
                        var minute = t.Value.Minutes;


                        var timePicker = new TimePickerDialog(Context, (sender, e) =>
                            {

                                var groupedValue = e.HourOfDay *60 + e.Minute;
                                FormRowValueChanged(new FormRowValueChangedEventArgs (section, row, groupedValue, sender));

                                // Clearing focus triggers the focus-loss handler, which rewrites
                                // the field from the provider.
                                _currentField = null;
                                et.ClearFocus ();

                            }, hour, minute, true);

                        timePicker.CancelEvent += (s, args) => {
                            _currentField = null;
                            et.ClearFocus ();
                        };

                        // Shown only if the context, which is cast to Activity, is not finishing.
                        if (_context != null && !((Activity)_context).IsFinishing)
                            timePicker.Show ();
                    } else {
                        _currentField = null;
                    }

                    // The keyboard is hidden because the picker replaces it.
                    imm.HideSoftInputFromWindow (et.WindowToken, 0);

                } else if (formInputType == FormListProvider.RowItemInputType.Date) {

                    var savedDate = ListProvider.GetDateValueForRow (section, row);

                    if (savedDate.HasValue) {

                        Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(Context);
                        // MaxDate is now, in milliseconds since the Unix epoch in UTC, so future
                        // dates cannot be picked.
                        var datePicker = new DatePicker(Context) { CalendarViewShown = false,
                            MaxDate = (long)DateTime.Now.ToUniversalTime().Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds };

                        // DatePicker months start at zero, hence Month - 1.
                        datePicker.UpdateDate (savedDate.Value.Year, savedDate.Value.Month - 1, savedDate.Value.Day);
                        

                        // OK reports datePicker.DateTime. Both buttons reset _currentField and
                        // clear focus.
                        builder.SetTitle(Vernacular.Catalog.GetString ("Select Date")).SetView(datePicker).SetPositiveButton(Vernacular.Catalog.GetString("OK"), (sender, e) =>
                            {

                                FormRowValueChanged(new FormRowValueChangedEventArgs (section, row, datePicker.DateTime, sender));
                                _currentField = null;
                                et.ClearFocus ();

                            }).SetNegativeButton(Vernacular.Catalog.GetString("Cancel"), (sender, e) =>
                                {

                                    var senderDialog = (sender as IDialogInterface);
                                    senderDialog.Dismiss ();
                                    _currentField = null;
                                    et.ClearFocus ();

                                }).Create();

                        if (_context != null && !((Activity)_context).IsFinishing)
                            builder.Show ().CancelEvent += (s, args) => {
                                _currentField = null;
                                et.ClearFocus ();
                            };

                    } else {
                        _currentField = null;
                    }

                    imm.HideSoftInputFromWindow (et.WindowToken, 0);

                } else if (formInputType == FormListProvider.RowItemInputType.Custom) {

                    //
                    // Use delegate if any
                    //
                    if (CustomInputDelegate != null) {

                        // The delegate's value is passed on unchanged, with no Field.
                        CustomInputDelegate.ShowCustomInput (section, row, inputValue => {
                            FormRowValueChanged(new FormRowValueChangedEventArgs (section, row, inputValue, null));

                            _currentField = null;
                            et.ClearFocus ();
                        });
                    }

                    imm.HideSoftInputFromWindow (et.WindowToken, 0);

                } else if (formInputType == FormListProvider.RowItemInputType.Numeric
                           || formInputType == FormListProvider.RowItemInputType.Integer) {

                    double num;
                    // Strips group separators and everything from the first space onward (a space
                    // at index 0 keeps the whole string), then parses with the current culture. In
                    // en-US, "1,250 kg" becomes "1250" and then 1250. A failed parse yields 0,
                    // which is written back.
                    var numStr = et.Text.Replace (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, string.Empty);

                    var charIndex = numStr.IndexOf (" ");
                    numStr = numStr.Substring (0, charIndex > 0 ? charIndex : numStr.Length);

                    Double.TryParse (numStr, out num);

                    autoChange = false;
                    et.Text = num.ToString ();
                    autoChange = true;

                    // Puts the cursor at the end and forces the keyboard open.
                    et.SetSelection (et.Text.Length);
                    imm.ShowSoftInput (et, ShowFlags.Forced);

                } else if (formInputType == FormListProvider.RowItemInputType.Text) {

                    et.SetSelection(et.Text.Length);
                    imm.ShowSoftInput (et, ShowFlags.Forced);
                }
            }

        }


        /// <summary>
        /// Value is a typed string, an int of minutes, a DateTime or a custom object, depending on
        /// the row type.
        /// </summary>
        void FormRowValueChanged (FormRowValueChangedEventArgs e)
        {
            var handler = OnValueChangedAtRow;
            if (handler != null) {
                handler (this, e);
            }
        }

        /// <summary>
        /// Raised for taps on rows that are not regular inputs.
        /// </summary>
        void NonInputRowClicked (RowEventArgs e)
        {
            var handler = OnNonFormInputRowClicked;
            if (handler != null) {
                handler (this, e);
            }
        }

        /// <summary>
        /// Row position within a section, both counted from zero as built by ConstructForm.
        /// </summary>
        public class RowEventArgs : EventArgs
        {
            public RowEventArgs (int section, int row)
            {
                Section = section;
                Row = row;
            }

            public int Section { get; set; }

            public int Row { get; set; }
        }

        /// <summary>
        /// Field is the sender: the EditText for typing, the picker or dialog sender for pickers,
        /// or null for custom input.
        /// </summary>
        public class FormRowValueChangedEventArgs : RowEventArgs
        {
            
            public FormRowValueChangedEventArgs (int section, int row, object value, object field) : base (section, row)
            {
                Value = value;
                Field = field;
            }

            public object Field { get; set; }

            public object Value  { get; set; }
        }

        class DoneKeyListener : Java.Lang.Object, View.IOnKeyListener
        {
            ListForm listForm;
            public DoneKeyListener(ListForm listForm)
            {
                this.listForm = listForm;
            }

            /// <summary>
            /// Acts only on key-down Enter. Returning false lets the field handle the key as well.
            /// </summary>
            public bool OnKey(View v, Keycode keyCode, KeyEvent e)
            {
                if(e.Action == KeyEventActions.Down)
                {
                    if(keyCode == Keycode.Enter)
                    {
                        if(listForm.ShouldAutomaticallyUpdateHeaders)
                            listForm.UpdateHeaders ();
                    }
                }

                return false;
            }
        }
    }
}

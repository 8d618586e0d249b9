/*
 * A list row with a main label, a detail label, an optional caret and separator, and a background
 * button whose clicks are exposed as the OnClick event. Initialize inflates the row layout and,
 * outside the designer, reads the showSeparator and showCaret XML attributes. It then finds the
 * child views, applies default label colours and sets separator and caret visibility. The
 * remaining properties forward text and colours to the two labels.
 */
using System;
using Android.App;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using bellalio;

namespace FitnessBandCore {
	public class LogListItem : RelativeLayout {

		private RelativeLayout RootLayout;
        private LinearLayout SeparatorContainer;
        private View Separator;



        public CrossLabel TextLabel;
        public CrossLabel DetailTextLabel;
        
        public CrossImageView CaretImage;
        public CrossButton Button;


		public LogListItem(Android.Content.Context context) : base (context) {
			this.Initialize (context, null);
		}
		
		public LogListItem(Android.Content.Context context, IAttributeSet attrs) : base (context, attrs)
		{
			this.Initialize (context, attrs);
		}

		public LogListItem(Android.Content.Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			this.Initialize (context, attrs);
		}
	
		private void Initialize(Android.Content.Context context, IAttributeSet attrs) {
            View.Inflate (this.Context, Resource.Layout.LogListItemView, this);
            // In the layout editor the attributes are skipped, so both flags stay false.
            if (!IsInEditMode) {

            TypedArray a = context.ObtainStyledAttributes(attrs, Resource.Styleable.LogListItem);

            // Defaults are no separator and a shown caret. The setters run before the child views
            // are found, so their visibility update is skipped and applied below instead.
            this.ShowSeparator = a.GetBoolean(Resource.Styleable.LogListItem_showSeparator, false);

            this.ShowCaret = a.GetBoolean(Resource.Styleable.LogListItem_showCaret, true);


            // Returns the TypedArray to the system once both values are read.
            a.Recycle();
            }


            this.RootLayout = this.FindViewById<RelativeLayout>(Resource.Id.RootLayout);
            // Platform views are assigned directly to the Cross wrapper fields, which relies on
            // implicit conversions in those types.
            this.TextLabel = this.FindViewById<TextView>(Resource.Id.TextLabel);
            this.DetailTextLabel = this.FindViewById<TextView>(Resource.Id.DetailTextLabel);

            this.CaretImage = this.FindViewById<ImageView>(Resource.Id.CaretImage);

            this.Separator = this.FindViewById<View>(Resource.Id.Separator);

            this.Button = this.FindViewById<Button>(Resource.Id.ButtonBg);


            this.TextColor = CrossColor.Named424242;
            this.DetailTextColor = CrossColor.Named929292;


            // Initial hiding uses Gone, which removes the view from layout; later setter calls use
            // Invisible, which keeps its space.
            this.Separator.Visibility = this.ShowSeparator ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;

            this.CaretImage.ImageView.Visibility = this.ShowCaret ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
        }

        /// <summary>
        /// Handlers are attached to the background button, so a click anywhere on it raises them.
        /// </summary>
        public event EventHandler OnClick {
            add {
                this.Button.OnClick += value;
            }
            remove {
                this.Button.OnClick -= value;
            }
        }

        /// <summary>
        /// Backing flag; the setter also updates the separator's visibility once that view exists.
        /// </summary>
        bool _showSeparator;
        public bool ShowSeparator
        {
            get
            {
                return this._showSeparator;
            }
            set
            {
                this._showSeparator = value;

                if (this.Separator != null)
                {
                    this.Separator.Visibility = this.ShowSeparator ? ViewStates.Visible : ViewStates.Invisible;
                }
            }
        }



        bool _showCaret;
        public bool ShowCaret
        {
            get
            {
                return this._showCaret;
            }
            set
            {
                this._showCaret = value;

                if (this.CaretImage != null)
                {
                    this.CaretImage.ImageView.Visibility = this.ShowCaret ? ViewStates.Visible : ViewStates.Invisible;
                }
            }
        }


        /// <summary>
        /// The text and colour properties need Initialize to have found the labels, which every
        /// constructor ensures.
        /// </summary>
        public string Text
        {
            get
            {
                return this.TextLabel.Text;
            }
            set
            {
                this.TextLabel.Text = value;
            }
        }

        public CrossColor TextColor
        {
            get
            {
                return this.TextLabel.TextColor;
            }
            set
            {
                this.TextLabel.TextColor = value;
            }
        }


        public string DetailText
        {
            get
            {
                return this.DetailTextLabel.Text;
            }
            set
            {
                this.DetailTextLabel.Text = value;
            }
        }

        public CrossColor DetailTextColor
        {
            get
            {
                return this.DetailTextLabel.TextColor;
            }
            set
            {
                this.DetailTextLabel.TextColor = value;
            }
        }

	}
}

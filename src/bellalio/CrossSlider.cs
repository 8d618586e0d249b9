/*
 * Adapts an Android SeekBar, whose progress always starts at zero, to a slider with an arbitrary
 * float minimum. Min is kept here, while Value and Max are stored on the SeekBar as offsets from
 * it, so progress events forwarded through ValueChanged carry raw offsets. The Color setter
 * replaces the bar's progress drawable with a two-layer track and progress drawable built with the
 * stored context.
 */
using System;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Graphics.Drawables;
using Android.Graphics;

namespace bellalio
{
	/// <summary>
	/// Iimplementation for ICrossSlider
	/// </summary>
	public class CrossSlider:ICrossView, ICrossSlider<SeekBar.ProgressChangedEventArgs>
	{
		private readonly Context _context;
		private CrossColor _color;

		public CrossSlider(SeekBar slider, Context context)
		{
			_context = context;
			Slider = slider;
		}

		/// <summary>
		/// Gets the SeedBar.
		/// </summary>
		/// <value>The slider.</value>
		public SeekBar Slider { get; set; }

		/// <summary>
		/// With Min = 10, a Value of 25 is stored as progress 15 and read back as 25. Fractions are
		/// dropped by the int cast.
		/// </summary>
		public float Value { 
			get { 
				return Slider.Progress + Min;
			} 

			set { 
				Slider.Progress = (int)(value - Min); 
			} 
		}

		/// <summary>
		/// Gets or sets the thumb.
		/// </summary>
		/// <value>The thumb.</value>
		public CrossImage Thumb {
			get { 
				return (CrossImage)(Slider.Thumb as BitmapDrawable);
			}
			set { 
				Slider.SetThumb((BitmapDrawable)value);
			}
		}

		/// <summary>
		/// Gets or sets the minimum of the slider.
		/// </summary>
		/// <value>The min.</value>
		public float Min { get; set; }

		/// <summary>
		/// Gets the maximum on the slider.
		/// </summary>
		/// <value>The max.</value>
		public float Max { 
			get { 
				return Slider.Max + Min;
			}
			set { 
				// The offset uses the current Min, so Min must be set before Max. With Min = 10,
				// setting Max to 50 stores 40, and a later change of Min shifts the reported Max.
				Slider.Max = (int) (value - Min);
			}
		}
			
		/// <summary>
		/// Gets or sets the color.
		/// </summary>
		/// <value>The color.</value>
		public CrossColor Color {			
			get{ 
				ColorDrawable currentDrawable = Slider.ProgressDrawable as ColorDrawable;
				if (currentDrawable != null)
					return currentDrawable.Color;
				return _color;
			}		
			set{ 
				_color = value;
				Drawable progressGradientDrawable = new SeekBarBackgroundDrawable(_context, CrossColor.NamedCECECE, 2);

				ColorDrawable colorDrawable = new ColorDrawable(value);
				ClipDrawable progressDrawable = new SeekBarProgressDrawable(colorDrawable, GravityFlags.Left,
					ClipDrawableOrientation.Horizontal, _context, 2);

				Drawable[] layers = new Drawable[2];
				layers[0] = progressGradientDrawable;
				layers[1] = progressDrawable;

				LayerDrawable layerDrawable = new LayerDrawable(layers);
				// The layer ids tell the SeekBar which layer is the track and which layer is
				// clipped to show progress.
				layerDrawable.SetId(0, Android.Resource.Id.Background);
				layerDrawable.SetId(1, Android.Resource.Id.Progress);

				Slider.ProgressDrawable = layerDrawable;

			}

		}

		/// <summary>
		/// Gets the view.
		/// </summary>
		/// <value>The view.</value>
		public View GetContainedView(int index = -1)
		{
			return this.Slider;
		}

		public static implicit operator SeekBar(CrossSlider slider)
		{
			return slider.Slider;
		}

		/// <summary>
		/// Occurs when value of the slider changes.
		/// </summary>
		public event EventHandler<SeekBar.ProgressChangedEventArgs> ValueChanged
		{
			add { Slider.ProgressChanged += value; }
			remove { Slider.ProgressChanged -= value; }
		}
	}
}

/*
 * Holds one Android Color and offers factories that build it from channels, grey levels, packed
 * hex values or percentage opacity, plus a set of fixed palette colours. Every named colour getter
 * builds a fresh instance, so changing one returned value does not affect others. Implicit
 * conversions to and from int and Color let it pass straight into Android APIs such as
 * Paint.Color. Equals compares packed ARGB values.
 */
using System;
using Android.Graphics;

namespace bellalio
{
	public class CrossColor
	{
		public CrossColor (int red, int green, int blue)
		{
			CreateColor (red, green, blue);
		}

		public CrossColor (int red, int green, int blue, int alpha)
		{
			CreateColor (red, green, blue, alpha);
		}

		public CrossColor(int argb)
		{
			// Takes a packed ARGB int with alpha in the top byte.
			this.Color = new Color(argb);
		}

		public static CrossColor FromRGB (int red, int green, int blue)
		{
			return new CrossColor (red, green, blue);
		}

		public static CrossColor FromRGB (int value)
		{
			// Uses one value for all three channels, giving a grey: 128 yields (128, 128, 128).
			return new CrossColor (value, value, value);
		}

		public static CrossColor FromRGBA (int value, int alpha)
		{
			return new CrossColor (value, value, value, alpha);
		}

		public static CrossColor FromRGBA (int red, int green, int blue, int alpha)
		{
            return new CrossColor (red, green, blue, alpha);
		}

		public static CrossColor FromRGBO (int red, int green, int blue, int opacity)
		{
            // Opacity is a percentage scaled to 0..255 by 2.55 and truncated, so 50 gives alpha
            // 127.
            return new CrossColor (red, green, blue, (int)(2.55f * opacity));
		}

		public static CrossColor FromRGBO (int value, int opacity)
		{
			return new CrossColor (value, value, value, (int)(2.55f * opacity));
		}

		public static CrossColor FromHexAlpha (uint hexValue)
		{
			// Unpacks 0xAARRGGBB: bits 16-23 are red, 8-15 green, 0-7 blue and 24-31 alpha. For
			// example, 0x80FF0000 gives red 255 with alpha 128.
			return FromRGBA (
				(int)((hexValue & 0xFF0000) >> 0x10),
				(int)((hexValue & 0xFF00) >> 0x8),
				(int)(hexValue & 0xFF),
				(int)((hexValue & 0xFF000000) >> 0x18) 
			);
		}

		public static CrossColor FromHex (uint hexValue)
		{
			// Ignores the top byte and always yields an opaque colour.
			return FromRGB (
				(int)((hexValue & 0xFF0000) >> 0x10),
				(int)((hexValue & 0xFF00) >> 0x8),
				(int)(hexValue & 0xFF)
			);
		}

		public static CrossColor FromHexOpacity (uint hexValue, int opacity)
		{
			// Opacity is a percentage as in FromRGBO, and any alpha byte in hexValue is ignored.
			return FromRGBO (
				(int)((hexValue & 0xFF0000) >> 0x10),
				(int)((hexValue & 0xFF00) >> 0x8),
				(int)(hexValue & 0xFF),
				opacity
			);
		}

		public static CrossColor White
		{
			get { return CrossColor.FromRGB (255, 255, 255); }
		}

		public static CrossColor Clear
		{
			get { return CrossColor.FromRGBA (0, 0, 0, 0);  }
		}

		public Android.Graphics.Color Color { get; set; }


		public static implicit operator int(CrossColor c)
		{
			// Yields the packed ARGB int of the held colour.
			return (int)c.Color;
		}
		public static implicit operator Android.Graphics.Color(CrossColor c)
		{ 
			return c.Color;
		}
		public static implicit operator CrossColor(Android.Graphics.Color c)
		{
			return new CrossColor(c.ToArgb());
		}

		public static implicit operator CrossColor(int argb)
		{
			return new CrossColor(argb);
		}

		public static CrossColor FromRGBA (float red, float green, float blue, float alpha)
		{
            // Each channel is a 0..1 fraction scaled to 0..255 and truncated, so 0.5 gives 127.
            return new CrossColor ((int)(red * 255f), (int)(green * 255f), (int)(blue * 255f),(int)(alpha * 255f));
		}


		public static CrossColor Named141414
		{
			get{ return FromRGB (20, 20, 20); }
		}

		public static CrossColor Named1E1E1E
		{
			get{ return FromRGB (30, 30, 30); }
		}

		public static CrossColor Named282828
		{
			get{ return FromRGB (40, 40, 40); }
		}

		public static CrossColor Named424242
		{
			get{ return FromRGB (66, 66, 66); }
		}

		public static CrossColor Named747474
		{
			get{ return FromRGB (116, 116, 116); }
		}

		public static CrossColor Named888888
		{
			get{ return FromRGB (136, 136, 136); }
		}

		public static CrossColor Named929292
		{
			get{ return FromRGB (146, 146, 146); }
		}

		public static CrossColor Named999999
		{
			get{ return FromRGB (153, 153, 153); }
		}

		public static CrossColor NamedCECECE
		{
			get{ return FromRGB (206, 206, 206); }
		}

		public static CrossColor Named99CCFF
		{
			get{ return FromRGB (153, 204, 255); }
		}

		public static CrossColor Named33CCFF
		{
			get{ return FromRGB (51, 204, 255); }
		}
			
		public static CrossColor NamedEBEBEB
		{
			get{ return FromRGB (235, 235, 235); }
		}

		public static CrossColor Purple
		{
			get{ return FromRGB (153, 0, 102); }
		}

		public static CrossColor LightPurple
		{
			get{ return FromRGB (204, 127, 178); }
		}

		public static CrossColor Pink
		{
			get{ return FromRGB (255, 0, 102); }
		}

		public static CrossColor LightPink
		{
			get{ return FromRGB (255, 127, 178); }
		}

		public static CrossColor Blue
		{
			get{ return FromRGB (0, 150, 214); }
		}

		public static CrossColor MediumBlue
		{
			get{ return FromRGB (51, 204, 255); }
		}

		public static CrossColor LightBlue
		{
			get{ return FromRGB (153, 229, 255); }
		}

		public static CrossColor Green
		{
			get{ return FromRGB (153, 204, 0); }
		}

		public static CrossColor LightGreen
		{
			get{ return FromRGB (204, 229, 127); }
		}

		public static CrossColor Red
		{
			get{ return FromRGB (222, 8, 15); }
		}

		public static CrossColor TableTextColor
		{
			get{ return FromRGB (90, 90, 90); }
		}

		public static CrossColor TableSubTextColor
		{
			// Delegates to another palette entry, so the two always match.
			get{ return Named888888; }
		}

		public static CrossColor TableDefaultBackgroundColor
		{
			get{ return NamedEBEBEB; }
		}

		public static CrossColor DividerDefaultColor
		{
			get{ return FromRGB (211, 211, 211); }
		}

		public static Color FromHex(int hexValue, int alpha = 255)
		{
			// Returns a raw Android Color rather than a CrossColor. It reads only the low 24 bits,
			// so alpha must be passed separately and defaults to opaque.
			return new Color ((int)((hexValue & 0xff0000) >> 0x10), (int)((hexValue & 0xff00) >> 8), (int)(hexValue & 0xff), alpha);
		}

		private void CreateColor(CrossColor color) 
		{
			Color = color.Color;
		}

		private void CreateColor(int red, int green, int blue) 
		{
			Color = new Color(red, green, blue);
		}

		private void CreateColor(int red, int green, int blue, int alpha) 
		{
			Color = new Color(red, green, blue, alpha);
		}

		public override bool Equals (object obj)
		{
			var otherColor = obj as CrossColor;
			// Two instances built by different factories are equal whenever their packed ARGB
			// values match; a non-CrossColor argument gives false.
			return otherColor != null && otherColor.Color.ToArgb ().Equals (Color.ToArgb ());
		}
	}
}

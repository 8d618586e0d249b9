/*
 * Builds Android styled text. The wrapper converts implicitly to and from SpannableStringBuilder,
 * so either type can stand where the other is expected. FormatMyListOfStrings joins a list of
 * segments, each with its own colour, size and font spans, and ApplyKerning widens letter gaps
 * with scaled non-breaking spaces.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Text;
using bellalioandroid;

namespace bellalio
{
    public class CrossAttributedString
    {
        public SpannableStringBuilder attrStr;

        public CrossAttributedString(SpannableStringBuilder str)
        {
            attrStr = str;
        }

        /// <summary>
        /// Reads the field directly, so converting a null wrapper throws a NullReferenceException.
        /// </summary>
        public static implicit operator SpannableStringBuilder(CrossAttributedString crossStr)
        {
            return crossStr.attrStr;
        }

        public static implicit operator CrossAttributedString(SpannableStringBuilder str)
        {
            return new CrossAttributedString(str);
        }

        /// <summary>
        /// Segments are appended in list order, and an empty list gives an empty builder; the
        /// context is handed to the typeface spans, which load their fonts through it when the text
        /// is measured or drawn.
        /// </summary>
        public static SpannableStringBuilder FormatMyListOfStrings(List<StringWithDifferentFonts> myList, Context context = null)
        {
            // This is what we need to return
            var myResult = new SpannableStringBuilder(string.Empty);

            foreach (StringWithDifferentFonts stringInfo in myList)
            {
                // Every span covers the whole segment. The size is rounded and read as
                // density-independent pixels, so 12.6 becomes a 13 dip span; only the exact font
                // name "Martines No11" selects the Martines span, and every other name goes to the
                // Proxima span.
                var mySpan = new SpannableString(stringInfo.stringSegment);

                // Set the color
                mySpan.SetSpan(new Android.Text.Style.ForegroundColorSpan(CrossColor.FromHex(stringInfo.stringSegmentColor, stringInfo.alpha)), 
                               0, // start
                               stringInfo.stringSegment.Length, // end
                               SpanTypes.ExclusiveExclusive);

                // Set the size
                mySpan.SetSpan(new Android.Text.Style.AbsoluteSizeSpan((int)Math.Round(stringInfo.stringSegmentSize), true), 
                               0,  // start
                               stringInfo.stringSegment.Length,  // end
                               SpanTypes.ExclusiveExclusive);

                // Set the font
                if (stringInfo.stringSegmentFont == "Martines No11")
                    // Set the font with our custom typeface subclass
                    mySpan.SetSpan(new MartinesNoElevenTypefaceSpan(context, stringInfo.stringSegmentFont),
                                   0, // start
                                   stringInfo.stringSegment.Length, // end
                                   SpanTypes.ExclusiveExclusive);
                else
                    // Set the font with our custom typeface subclass
                    mySpan.SetSpan(new ProximaTypefaceSpan(context, stringInfo.stringSegmentFont),
                                   0, // start
                                   stringInfo.stringSegment.Length, // end
                                   SpanTypes.ExclusiveExclusive);


                // Add this styled string fragment to the final SpannableStringBuilder
                myResult.Append(mySpan);

                // The optional space is appended after the segment and carries no styling.
                if (stringInfo.spaceInfrontOfStringSegment == true)
                    myResult.Append(new SpannableString(" "));
            }

            return myResult;
        }

        /// <summary>
        /// Puts a non-breaking space between every pair of characters and scales each space's width
        /// by kerning, so larger values give wider gaps; null input returns null.
        /// </summary>
        public static SpannableStringBuilder ApplyKerning(
        Java.Lang.ICharSequence src,
        float kerning)
        {
            if (src == null) return null;
            int srcLen = src.Length();
            // Fewer than two characters leaves no gap, so only a copy is returned.
            if (srcLen < 2) return new SpannableStringBuilder(src);

            // CrossPlatform solution
            var spaceCharacter = "\u00A0"; // non-breaking space

            var builder = new SpannableStringBuilder(src);

            // Runs from the last gap to the first so each insertion leaves the lower indices
            // valid: for "abc", idx 2 gives "ab c" with the span on 2, then idx 1 gives "a b c"
            // with the span on 1.
            for (int idx = src.Length() - 1; idx >= 1; idx--)
            {
                builder.Insert(idx, spaceCharacter);
                builder.SetSpan(new Android.Text.Style.ScaleXSpan(kerning), idx, idx + 1, SpanTypes.ExclusiveExclusive);
            }

            return builder;
        }
    }
}

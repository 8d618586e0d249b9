/*
 * Lays out one Android NumberPicker per column inside a parent view group and fills each column
 * with display strings. The list constructor gives every column its own entry array, while the
 * array constructor repeats one array across the given number of columns. Entries are shortened
 * before the pickers are built, because createPicker reads its display values from Entries by
 * column index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace bellalio
{
	/// <summary>
	/// Cross NumberPicker.
	/// </summary>
	public class CrossPicker: ICrossView
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parent">Layout parent.</param>
		/// <param name="entries">Entries.</param>
		/// <param name="wrapWheel">If set to <c>true</c> wrap wheel.</param>
		public CrossPicker(ViewGroup parent, string[] entries, int columns, bool wrapWheel = true, int maxElementLength = CrossPicker.DEFAULT_MAX_ELEMENT_LENGTH)
		{
			Entries = new List<string[]>();
			Pickers = new List<NumberPicker>();

			// Only one array is stored, so every column built by this constructor reads
			// Entries[0].
			Entries.Add(TruncateElements(entries, maxElementLength));
			for (int i = 0; i < columns; i++)
			{
				Pickers.Add(createPicker(parent, 0, wrapWheel));
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parent">Layout parent.</param>
		/// <param name="entries">Entries.</param>
		/// <param name="wrapWheel">If set to <c>true</c> wrap wheel.</param>
		public CrossPicker(ViewGroup parent, List<string[]> entries, bool wrapWheel = true, int maxElementLength = CrossPicker.DEFAULT_MAX_ELEMENT_LENGTH)
		{
			Entries = new List<string[]>();
			foreach (string[] column in entries)
			{
				Entries.Add(TruncateElements(column, maxElementLength));
			}
			Pickers = new List<NumberPicker>();

			for (int i = 0;  i < entries.Count; i++)
			{
				Pickers.Add(createPicker(parent, i, wrapWheel));
			}
		}

		#region Public Properties

		/// <summary>
		/// Gets the list of entries.
		/// </summary>
		/// <value>The entries.</value>
		public List<string[]> Entries { get; set; }

		public List<NumberPicker> Pickers { get; set; }

		#endregion

		#region Private methods

		private NumberPicker createPicker(ViewGroup parent, int columnIndex, bool wrapWheel)
		{
			NumberPicker picker = new NumberPicker(parent.Context);

			// Zero width with weight 1 makes the columns split the parent's width evenly when the
			// parent is a horizontal LinearLayout.
			LinearLayout.LayoutParams pickerParams = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.FillParent);
			pickerParams.Weight = 1.0f;
			picker.LayoutParameters = pickerParams;

			// Blocking descendant focus stops the picker's inner text field from taking focus, so
			// taps do not open the keyboard.
			picker.DescendantFocusability = DescendantFocusability.BlockDescendants;
			picker.MinValue = 0;
			// Values run from 0 to the last index, so the selected value is an index into the
			// column's array.
			picker.MaxValue = Entries[columnIndex].Length - 1;
			picker.SetDisplayedValues(Entries[columnIndex]);
			picker.WrapSelectorWheel = wrapWheel;

			parent.AddView(picker);

			return picker;
		}

		private string[] TruncateElements(string[] elements, int maxElementLength) {

			string[] truncatedElements = new String[(elements.Count())];

			for (int i = 0; i < elements.Count(); i++) {
				// Strings longer than the limit are cut and get "..." appended. With a limit of 5,
				// "Running" becomes "Runni...", eight characters in all.
				truncatedElements [i] = elements [i].Length > maxElementLength ? elements [i].Substring (0, maxElementLength) + "..." : elements [i];
			}

			return truncatedElements;
		}

		#endregion

		#region Public methods

		public View GetContainedView(int index = 0)
		{
			// The index picks the column, and an index outside Pickers throws
			// ArgumentOutOfRangeException.
			return this.Pickers[index];
		}

		#endregion 

		#region const
		private const int DEFAULT_MAX_ELEMENT_LENGTH = 100;
		#endregion
	}
}

/*
 * Extends the list provider contract for editable forms. Subclasses state each row's input type
 * and may supply time or date values, enable rows and accept new values, and they raise
 * OnFormRowValueUpdated to tell the view that a shown value changed. By default every row is
 * regular, enabled input and writes are ignored.
 */
using System;

namespace FitnessBandCore
{
	public abstract class FormListProvider : ListProvider
	{
		public enum RowItemInputType
		{
			Numeric = 0,
			Integer = 1,
			TimeSpan = 2,
			Text = 3,
			Date = 4,
			Custom = 5,
			None = 6
		}

		public EventHandler<FormRowValueUpdateArgs> OnFormRowValueUpdated;

		public class FormRowValueUpdateArgs : EventArgs
		{
			public FormRowValueUpdateArgs(int section, int row, string value)
			{
				Section = section;
				Row = row;
				Value = value;
			}

			public int Section { get; set; }
			public int Row { get; set; }
			public string Value { get; set; }
		}

		public abstract RowItemInputType GetInputTypeForRow (int section, int row);

		public virtual TimeSpan? GetTimeSpanForRow(int section, int row)
		{
			return null;
		}

		public virtual DateTime? GetDateValueForRow(int section, int row)
		{
			return null;
		}

		public virtual bool FormRowIsRegularInput(int section, int row)
		{
			return true;
		}

		public virtual void SetValueAtRow(int section, int row, object value)
		{
		}

		public virtual bool FormRowIsEnabled(int section, int row)
		{
			return true;
		}

		protected void FormRowValueChanged(FormRowValueUpdateArgs e)
		{
			// The delegate is copied to a local first, so the null check and the call see the same
			// delegate.
			var handler = OnFormRowValueUpdated;
			if (handler != null) handler(this, e);
		}
	}
}

/*
 * Abstract contract for picker data sources. Each supplies a column count, rows per column, row
 * titles, a starting row per column, and a per-column format string that may be null.
 */
using System;

namespace FitnessBandCore
{
    public abstract class PickerProvider
    {
        public abstract int GetComponentCount();

        public abstract int GetRowCount(int component);

        public abstract String GetTitleForRow(int component, int row);

        public abstract int GetStartingIndexForComponent(int component);

        public abstract String GetFormatForComponent(int component);

    }
}

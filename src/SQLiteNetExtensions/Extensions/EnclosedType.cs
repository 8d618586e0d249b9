/*
 * Collection kinds a type may be enclosed in, or None.
 */
using System;
using System.Collections.Generic;

namespace SQLiteNetExtensions.Extensions
{
    public enum EnclosedType
    {
        None,
        Array,
        List,
        ObservableCollection,
    }
}

/*
 * Converts objects to text and back; Deserialize needs the target Type.
 */
using System;

namespace SQLiteNetExtensions.Extensions.TextBlob
{
    public interface ITextBlobSerializer
    {
        string Serialize(object element);
        object Deserialize(string text, Type type);
    }
}

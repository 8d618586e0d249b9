/*
 * Source of options menu titles that is told the index of the option chosen.
 */
using System.Collections.Generic;

namespace bellalio
{
    public interface IOptionsMenuSource
    {
        List<string> GetOptionMenuTitles();

        void SelectedOption(int index);
    }
}

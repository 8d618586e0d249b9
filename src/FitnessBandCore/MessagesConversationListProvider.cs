/*
 * Exposes a list of messages as a single-section table, ignoring the section argument, and decides
 * per row whether to show a timestamp or the sender's name.
 */
using System.Collections.Generic;
using bellalio;
using System;

namespace FitnessBandCore
{
    public class MessagesConversationListProvider
    {
        public List<SimpleMessage> _model;
        bool IsGroupMessage;
        public MessagesConversationListProvider (List<SimpleMessage> model, bool isGroupMessage)
        {
            _model = model;
            IsGroupMessage = isGroupMessage;
        }

        public int GetRowCount(int section)
        {
            // Only the row count tolerates a null list; the row accessors index it directly.
            return _model != null ? _model.Count : 0;
        }

        public int GetSectionCount()
        {
            return 1;
        }

        public string GetSectionHeaderText(int section)
        {
            return String.Empty;
        }

        public string GetSectionFooterText(int section)
        {
            return String.Empty;
        }

        public string GetTextForRow(int section, int row)
        {
            return _model [row].Message;
        }

        public string GetNameForRow(int section, int row)
        {
            return _model [row].Name;
        }

        public DateTime GetDetailTextForRow(int section, int row)
        {
            return _model [row].TimeStamp;
        }

        public bool GetShouldShowOnLeft(int section, int row)
        {
            return _model [row].ShowOnLeft;
        }

        public bool ShouldDisplayTimeStamp(int section, int row)
        {
            // The last row always shows its time; other rows show it when the next message is more
            // than 30 minutes later, so 10:00 then 10:31 shows it and 10:00 then 10:30 does not.
            if (row == _model.Count - 1)
                return true;
            TimeSpan ts = _model [row + 1].TimeStamp - _model [row].TimeStamp;
            if (ts.TotalMinutes > 30)
                return true;

            return false;
        }

        public bool ShouldDisplayNameAboveBubble(int section, int row)
        {
            // Names appear only on left-side bubbles in group conversations.
            if(_model[row].ShowOnLeft && IsGroupMessage)
                return true;

            return false;
        }
    }
}

// The band and app alerts as the shared code asks for them (MessagesDialog on Android).
using System;

namespace FitnessBandCore
{
    public interface IMesssagesDialog
    {
        Action<int> OnButtonPressed { get; set; }
        object GetAlertViewCallback { get; }
        void CreateDialog(string title, string msg, string[] buttons, object callback, bool isCancelable = true);
        void CreateMsgDialogQuestionsShow();
        void CreateNotificationEquipment();
    }
}

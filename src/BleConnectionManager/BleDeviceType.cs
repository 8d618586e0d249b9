/*
 * The kinds of device BleScanner tells apart by their advertising. The app's code also knows the
 * FitPro band as PRO, IFitWearable and DEVICE_IFIT, and the classic band as Classic: those are
 * the same values. ActBand, DEVICE_UNISENSE and YOUNG_DEVICE name older bands that BleScanner
 * never reports.
 */
namespace BleConnectionManager
{
    public enum BleDeviceType
    {
        Other,
        FitPro,
        National,
        FitProInsole,
        ActBand,
        DEVICE_UNISENSE,
        YOUNG_DEVICE,
        PRO = FitPro,
        IFitWearable = FitPro,
        DEVICE_IFIT = FitPro,
        Classic = National
    }
}

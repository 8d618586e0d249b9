/*
 * Reads the installed app's version name from the Android package manager through the application
 * context.
 */
namespace bellalio
{
    using Android.App;
    using Android.Content.PM;

    public class AppUtil
    {
        public AppUtil()
        {
        }

        public static string GetVersion()
        {
            var context = Android.App.Application.Context;
            // Flags of 0 ask for the basic package record only, which is enough for VersionName.
            var info = context.PackageManager.GetPackageInfo(context.PackageName, 0);
            return info.VersionName;
        }
    }
}

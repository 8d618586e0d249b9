// The app's base activity as BaseActivityExtensions extends it (its sign-out and unauthorized-request handlers).
namespace FitnessBandAndroid
{
	public interface IBaseActivity
	{
	}
}

/*
 * Empty abstract base; the protected constructor lets only subclasses be instantiated.
 */
namespace bellalio
{
	public abstract class BaseResponse
	{
		protected BaseResponse ()
		{
		}
	}
}

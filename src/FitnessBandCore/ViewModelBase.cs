/*
 * Declares start and stop hooks that concrete subclasses must implement.
 */
namespace FitnessBandCore
{
    public abstract class ViewModelBase
    {
        #region viewmodelbase functions
        public abstract void DidStart();
        public abstract void DidStop();
        #endregion
    }
}

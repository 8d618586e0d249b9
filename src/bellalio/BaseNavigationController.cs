/*
 * Drives screen navigation in one activity by swapping CrossScreen fragments into a single content
 * frame and tracking the type of the screen last shown. LoadRootScreen must run first, since it
 * stores the activity and frame id that every later call uses. Pushes funnel into SetMainFragment,
 * which gives a fragment and its back stack entry the same tag, by default the type name. The pop
 * methods rely on that match to find the new top fragment.
 */
using System;
using System.Threading;
using Android.Content;
using Android.Net;
using Android.Support.V4.App;

namespace bellalio
{
    public class BaseNavigationController
    {
        public BaseNavigationController()
        {
        }

        public Type CurrentScreenType { get; set; }

        protected int ContentFrame { get; set; }

        protected FragmentActivity Activity { get; set; }

        public virtual void LoadRootScreen(FragmentActivity activity, int contentFrame, CrossScreen toScreen, bool addToBackStack = true, bool clearBackStack = false, CustomAnimationSet clearAnimation = null, CustomAnimationSet addAnimation = null)
        {
            Activity = activity;
            ContentFrame = contentFrame;

            CurrentScreenType = toScreen.GetType();

            SetMainFragment(toScreen, addToBackStack, clearBackStack, clearAnimation, addAnimation);
        }

        public virtual void PushTo(CrossScreen toScreen, string customTag = "", CustomAnimationSet clearAnimation = null, CustomAnimationSet addAnimation = null)
        {
            CurrentScreenType = toScreen.GetType();

            SetMainFragment(toScreen, true, false, clearAnimation, addAnimation, customTag);
        }

        public virtual void PushToRoot(CrossScreen toScreen, int activeTab = -1, CustomAnimationSet clearAnimation = null, CustomAnimationSet addAnimation = null)
        {
            // Keep track of the new current screen class
            CurrentScreenType = toScreen.GetType();

            SetMainFragment(toScreen, false, true, clearAnimation, addAnimation);
        }

        /// <summary>
        /// If a fragment with the tag exists and allows reuse, that instance is shown again without
        /// a new back stack entry. If that instance is already visible, nothing happens.
        /// </summary>
        public void SetMainFragment(Android.Support.V4.App.Fragment fragment, bool addToBackStack = true, bool clearBackStack = false, CustomAnimationSet clearAnimation = null, CustomAnimationSet addAnimation = null, string customTag = "")
        {
            // Before making the new fragment active
            // Pop all the other fragments.

            if (clearBackStack)
            {
                try
                {
                    // A null name with the inclusive flag (POP_BACK_STACK_INCLUSIVE) queues a pop
                    // of every entry. Exceptions are swallowed so that the new fragment is still
                    // shown.
                    Activity.SupportFragmentManager.PopBackStack(null, 1);
                }
                catch
                {
                }
            }

            if (fragment != null)
            {
                string tag = string.IsNullOrEmpty(customTag) ? fragment.GetType().Name : customTag;

                var fragmentAlreadyActive = Activity.SupportFragmentManager.FindFragmentByTag(tag);

                FragmentTransaction fragmentTransaction = Activity.SupportFragmentManager.BeginTransaction();

                if (clearBackStack && clearAnimation != null)
                {
                    fragmentTransaction.SetCustomAnimations(clearAnimation.Enter, clearAnimation.Exit, clearAnimation.PopEnter, clearAnimation.PopExit);
                }

                if (fragmentAlreadyActive != null && (fragment as CrossScreen).AllowScreenReuse())
                {
                    if (fragmentAlreadyActive.IsVisible)
                        return;

                    fragment = fragmentAlreadyActive;
                }
                else
                {
                    if (addToBackStack)
                        fragmentTransaction.AddToBackStack(tag);
                }

                // This is set after the clear animation, so it wins when both apply. The count is
                // read before this commit, so the first screen added to an empty stack gets no add
                // animation.
                if (Activity.SupportFragmentManager.BackStackEntryCount != 0 && addAnimation != null)
                {
                    fragmentTransaction.SetCustomAnimations(addAnimation.Enter, addAnimation.Exit, addAnimation.PopEnter, addAnimation.PopExit);
                }

                // Show the correct fragment
                fragmentTransaction.Replace(ContentFrame, fragment, tag);

                // This does not throw after the activity has saved its state, but the change can
                // be lost if the activity is recreated.
                fragmentTransaction.CommitAllowingStateLoss();
            }
        }

        /// <summary>
        /// Pops down to the entry named screenTag and keeps it (flag 0), or pops one entry when no
        /// tag is given. It then looks up the fragment tagged like the new top entry and records
        /// its type; an emptied stack leaves CurrentScreenType unchanged.
        /// </summary>
        protected virtual void Pop(string screenTag)
        {
            int newScreenPosition = 0;
            FragmentManager prevFragmentManager = Activity.SupportFragmentManager;
            if (!string.IsNullOrEmpty(screenTag))
            {
                prevFragmentManager.PopBackStackImmediate(screenTag, 0);
                newScreenPosition = prevFragmentManager.BackStackEntryCount - 1;
            }
            else
            {
                prevFragmentManager.PopBackStackImmediate();
                newScreenPosition = prevFragmentManager.BackStackEntryCount - 1;
            }

            if (newScreenPosition == -1)
            {
                return;
            }

            FragmentManager.IBackStackEntry backEntry = prevFragmentManager.GetBackStackEntryAt(newScreenPosition);

            string lastFragmentTag = backEntry.Name;

            Fragment currentFragment = prevFragmentManager.FindFragmentByTag(lastFragmentTag);

            CurrentScreenType = currentFragment.GetType();
        }

        public virtual void Pop()
        {
            Pop(string.Empty);
        }

        /// <summary>
        /// This finds only entries tagged with the default type name, not those pushed with a
        /// custom tag.
        /// </summary>
        public virtual void PopTo(Type screenType)
        {
            Pop(screenType.Name);
        }

        public virtual void OpenUrl(string url)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            // Throws ActivityNotFoundException when no app can view the URL.
            Activity.StartActivity(intent);
        }

        /// <summary>
        /// Counts entries from the top down to and including the first one named after toScreen's
        /// type. For example, stack A, B, C with target B pops two entries and leaves A; with no
        /// match, only the top entry is popped. The push then runs about a second later on the UI
        /// thread.
        /// </summary>
        public virtual void ReplaceAndPopToThenAdd(CrossScreen toScreen)
        {
            FragmentManager prevFragmentManager = Activity.SupportFragmentManager;

            Type targetScreenType = toScreen.GetType();
            int backStackCount = prevFragmentManager.BackStackEntryCount;
            int popSteps = 0;
            bool isPoped = false;
            for (int i = backStackCount - 1; i >= 0; i--)
            {
                popSteps++;
                FragmentManager.IBackStackEntry backEntry = prevFragmentManager.GetBackStackEntryAt(i);
                if (backEntry.Name == targetScreenType.Name)
                {
                    isPoped = true;
                    break;
                }
            }

            if (!isPoped)
            {
                //if the screen is not in the backstack, pop once
                //and replace the frame with the desired screen
                popSteps = 1;
            }

            for (int i = 0; i < popSteps; i++)
            {
                prevFragmentManager.PopBackStack();
            }
            // PopBackStack only queues pops; this call runs them before the delayed push.
            prevFragmentManager.ExecutePendingTransactions();

            // this is needed to force an discard of the previous fragment
            new Thread(() =>
            {
                Thread.Sleep(1000);

                Activity.RunOnUiThread(() =>
                {
                    this.PushTo(toScreen);
                });
            }).Start();
        }
    }
}

/*
 * Feeds startup slide fragments to a ViewPager, building each page from the model at its position.
 * Count is fixed at StartupSlidesScreen.NUM_SLIDES rather than the number of added models, so at
 * least that many models must be added before the pager asks for pages.
 */
using System.Collections.Generic;
using Android.Support.V4.App;
using FitnessBandAndroid;

namespace FitnessBandCore
{
    public class StartupSlidePagerAdapter : FragmentStatePagerAdapter
    {
        private List<StartupSlideModel> models;

        public StartupSlidePagerAdapter(FragmentManager fm) : base(fm) {
            this.models = new List<StartupSlideModel>();
        }
        public void Add(StartupSlideModel model) {
            this.models.Add(model);
        }
        public override int Count {
            get {
                return StartupSlidesScreen.NUM_SLIDES;
            }
        }

        public override Android.Support.V4.App.Fragment GetItem (int position)
        {
            return SlideScreen.CreateInstance(models[position]);
        }
    }
}

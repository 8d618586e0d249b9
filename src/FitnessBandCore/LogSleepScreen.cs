/*
 * A fragment for manually logging a span of sleep from an in-bed time and an awake time.
 * OnViewCreated looks up the views. OnLoad sets the defaults, fills the labels, wires both buttons
 * to DateTimePickerDialog and adds the decorative dots. Each picker callback replaces a future
 * time with the current minute and refreshes its label. The save menu item validates the pair; if
 * it passes, the span becomes a SleepData with every 5-minute slot marked light sleep, which is
 * stored through the business layer before refresh messages are sent and the fragment pops itself.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using FitnessBandAndroid;

using Vernacular;

using bellalio;

using Math = System.Math;

namespace FitnessBandCore
{
    // Fragment for manually logging sleep
    public class LogSleepScreen : FitnessBandFragment
    {
        RelativeLayout rootLayout;
        /// <summary>
        /// Set by the first LayoutChange after AddDots so that later layout passes do not add the
        /// dots again.
        /// </summary>
        bool dotsAdded;
        /// <summary>
        /// 24 × 60 × 60 × 1000, the longest span OnCheckMarkClicked accepts.
        /// </summary>
        const int MilliSecondsPerDay = 86400000;

        /// <summary>
        /// The span being logged; OnLoad sets the defaults and the picker callbacks replace them.
        /// </summary>
        DateTime InBedTime;
        DateTime AwakeAtTime;

        CrossButton InBedButton;
        CrossButton AwakeAtButton;

        CrossLabel InBedTextLabel;
        CrossLabel InBedDetailLabel;
        CrossLabel AwakeAtTextLabel;
        CrossLabel AwakeAtDetailLabel;

        string locale;

        public LogSleepScreen()
            : base()
        {
        }

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Without this flag OnCreateOptionsMenu is not called and the save item does not
            // appear.
            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return View.Inflate(Activity, Resource.Layout.CroissantLayout_LogSleepScreen, null);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            this.InBedButton = view.FindViewById<Button>(Resource.Id.inbed_time_button);
            this.AwakeAtButton = view.FindViewById<Button>(Resource.Id.wakeup_time_button);

            this.InBedTextLabel = view.FindViewById<TextView>(Resource.Id.inbed_text_label);
            this.InBedDetailLabel = view.FindViewById<TextView>(Resource.Id.inbed_detail_label);

            this.AwakeAtTextLabel = view.FindViewById<TextView>(Resource.Id.wakeup_text_label);
            this.AwakeAtDetailLabel = view.FindViewById<TextView>(Resource.Id.wakeup_detail_label);

            this.rootLayout = view.FindViewById<RelativeLayout>(Resource.Id.root);

            base.OnViewCreated(view, savedInstanceState);
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.log_sleep_screen_menu, menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;

            switch (id)
            {
                case Resource.Id.action_save_sleep_data:
                    // The save item runs the same validation and save path as a check-mark click,
                    // with null sender and args.
                    OnCheckMarkClicked(null, null);
                    break;     
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Adds 25 time-separator images only after the root layout has a size, because Width and
        /// Height are zero before the first layout.
        /// </summary>
        private void AddDots()
        {
            this.rootLayout.LayoutChange += (sender, e) =>
            {
                if (this.dotsAdded)
                {
                    return;
                }

                // Set before any view is added, because later layout passes, including those
                // caused by these AddView calls, fire this handler again.
                this.dotsAdded = true;

                for (int i = 0; i < 25; i++)
                {
                    // For a root 1000 px wide and 1600 px tall, columns are 40 px apart, so image
                    // i sits at left 40·i, and every image is 880 px tall.
                    float mostOfTheWidth = this.rootLayout.Width / 25f;
                    int theHeight = (int)(this.rootLayout.Height * 0.55f);
                    // Base top offset: Bottom minus the image height minus twice 49 dp in pixels.
                    // With Bottom 1600 and density 2 this is 1600 − 880 − 196 = 524.
                    int hackyThingThatLetsUsPositionTheHalfDotsCorrectly = (int)(this.rootLayout.Bottom - theHeight - 2 * TypedValue.ApplyDimension(ComplexUnitType.Dip, 49, Resources.DisplayMetrics));
                    int theLeftMargin = (int)(i * mostOfTheWidth);
                    // The unit is 0.02584 × the image height, about 22.74 px for a height of 880.
                    float loudon24Pixels  = 0.01882f * theHeight + 0.00702f * theHeight; // treat circles as oribuloind dots take the average of the two
                    float theTopMargin;

                    // Listed indices are pushed down by a multiple of that unit, and indices 3, 6
                    // and 10–16 keep the base offset. For example, index 0 gets 524 + 8 × 22.74 ≈
                    // 705.9, stored as 705 after truncation.
                    switch (i)
                    {
                        case 0:
                            theTopMargin = hackyThingThatLetsUsPositionTheHalfDotsCorrectly + 8 * loudon24Pixels;
                            break;
                        case 1:
                            theTopMargin = hackyThingThatLetsUsPositionTheHalfDotsCorrectly + 6 * loudon24Pixels;
                            break;
                        case 2:
                            theTopMargin = hackyThingThatLetsUsPositionTheHalfDotsCorrectly + 4 * loudon24Pixels;
                            break;
                        case 4:
                            theTopMargin = hackyThingThatLetsUsPositionTheHalfDotsCorrectly + 5 * loudon24Pixels;
                            break;
                        case 5:
                            theTopMargin = hackyThingThatLetsUsPositionTheHalfDotsCorrectly + 3 * loudon24Pixels;
                            break;
                        case 7:
                            theTopMargin = hackyThingThatLetsUsPositionTheHalfDotsCorrectly + 5 * loudon24Pixels;
                            break;
                        case 8:
                            theTopMargin = hackyThingThatLetsUsPositionTheHalfDotsCorrectly + 5 * loudon24Pixels;
                            break;
                        case 9:
                            theTopMargin = hackyThingThatLetsUsPositionTheHalfDotsCorrectly + 5 * loudon24Pixels;
                            break;
                        case 17:
                            theTopMargin = hackyThingThatLetsUsPositionTheHalfDotsCorrectly + 5 * loudon24Pixels;
                            break;
                        case 18:
                            theTopMargin = hackyThingThatLetsUsPositionTheHalfDotsCorrectly + 5 * loudon24Pixels;
                            break;
                        case 19:
                            theTopMargin = hackyThingThatLetsUsPositionTheHalfDotsCorrectly + 4 * loudon24Pixels;
                            break;
                        case 20:
                            theTopMargin = hackyThingThatLetsUsPositionTheHalfDotsCorrectly + 5 * loudon24Pixels;
                            break;
                        case 21:
                            theTopMargin = hackyThingThatLetsUsPositionTheHalfDotsCorrectly + 3 * loudon24Pixels;
                            break;
                        case 22:
                            theTopMargin = hackyThingThatLetsUsPositionTheHalfDotsCorrectly + 5 * loudon24Pixels;
                            break;
                        case 23:
                            theTopMargin = hackyThingThatLetsUsPositionTheHalfDotsCorrectly + 7 * loudon24Pixels;
                            break;
                        case 24:
                            theTopMargin = hackyThingThatLetsUsPositionTheHalfDotsCorrectly + 9 * loudon24Pixels;
                            break;
                        default:
                            theTopMargin = hackyThingThatLetsUsPositionTheHalfDotsCorrectly;
                            break;
                    }

                    var imageView = new ImageView(Activity);
                    var image = new CrossImage(Resource.Drawable.time_separator, Resources);
                    imageView.SetImageBitmap(image.Image);
                    imageView.SetScaleType(ImageView.ScaleType.FitCenter);
                    // Index 0 draws the image before the existing children, so the dots sit behind
                    // them.
                    this.rootLayout.AddView(imageView, 0);

                    // The params are assigned back to the view so that the new height and margins
                    // take effect.
                    var layout = imageView.LayoutParameters as RelativeLayout.LayoutParams;
                    layout.Height = theHeight;
                    layout.TopMargin = (int)theTopMargin;
                    layout.LeftMargin = theLeftMargin;
                    imageView.LayoutParameters = layout;
                }
            };    
        }

        /// <summary>
        /// Opens the picker on the current InBedTime with future dates blocked. It uses the
        /// platform FragmentManager because DateTimePickerDialog is a platform DialogFragment, and
        /// it does nothing while the activity is missing or finishing.
        /// </summary>
        public void AddInBedAtTimePicker()
        {
            var datePicker = new DateTimePickerDialog(InBedTime, InBedTimePicked, enforcePresent : true);

            if (Activity != null && !Activity.IsFinishing)
            {
                datePicker.Show(Activity.FragmentManager, null);
            }
        }

        /// <summary>
        /// The dialog caps only the date, so a later time today can still arrive. Such a value is
        /// replaced by the current time truncated to the minute, the dialog's time picker is moved
        /// to match, and a toast explains. For example, at 08:30:45 a pick of 23:00 today becomes
        /// 08:30:00.
        /// </summary>
        private void InBedTimePicked(object sender, DateTime date)
        {
            InBedTime = date;

            var now = DateTime.Now;
            if (InBedTime > now)
            {
                now = now.AddMilliseconds(-now.Millisecond);
                now = now.AddSeconds(-now.Second);

                var sleepgoal = BusinessLayer.GetDeviceGoals().SleepMinutes;
                var datePicker = sender as DateTimePickerDialog;
                datePicker.TimePicker.CurrentHour = new Java.Lang.Integer(now.Hour);
                datePicker.TimePicker.CurrentMinute = new Java.Lang.Integer(now.Minute);
                this.InBedTime = now;
                Toaster(Catalog.GetString("Cannot log sleep in the future."), false);
            }

            InBedDetailLabel.Text = StringUtils.MonthDayTimeFormat(InBedTime, null);
        }

        /// <summary>
        /// Same as the in-bed picker, but for AwakeAtTime.
        /// </summary>
        public void AddAwakeAtTimePicker()
        {
            var datePicker = new DateTimePickerDialog(AwakeAtTime, AwakeAtTimePicked, enforcePresent : true);

            if (Activity != null && !Activity.IsFinishing)
            {
                datePicker.Show(Activity.FragmentManager, null);
            }
        }

        /// <summary>
        /// Applies the same future-time clamp as InBedTimePicked, then refreshes the awake label.
        /// </summary>
        private void AwakeAtTimePicked(object sender, DateTime date)
        {
            this.AwakeAtTime = date;

            var now = DateTime.Now;
            if (AwakeAtTime > now)
            {
                now = now.AddMilliseconds(-now.Millisecond);
                now = now.AddSeconds(-now.Second);
                var datePicker = sender as DateTimePickerDialog;
                datePicker.TimePicker.CurrentHour = new Java.Lang.Integer(now.Hour);
                datePicker.TimePicker.CurrentMinute = new Java.Lang.Integer(now.Minute);
                this.AwakeAtTime = now;
                Toaster(Catalog.GetString("Cannot log sleep in the future."), false);
            }

            this.AwakeAtDetailLabel.Text = StringUtils.MonthDayTimeFormat(AwakeAtTime, null);
        }

        /// <summary>
        /// Uses the support fragment manager's back stack, unlike the pickers, which use the
        /// platform one.
        /// </summary>
        private void DismissSelf()
        {
            this.Activity.SupportFragmentManager.PopBackStack();
        }

        /// <summary>
        /// The defaults are 22:00 the day before and 06:00 today, so opening at 07:15 gives an
        /// 8-hour span. If the screen is opened before 06:00, the awake default lies in the future
        /// and saving is refused until it is changed.
        /// </summary>
        protected override void OnLoad()
        {
            base.OnLoad();

            var now = DateTime.Now;

            this.InBedTime = new DateTime(now.Year, now.Month, now.Day, 22, 0, 0, DateTimeKind.Local).AddDays(-1); // Yesterday at 10pm
            this.AwakeAtTime = new DateTime(now.Year, now.Month, now.Day, 6, 0, 0, DateTimeKind.Local);  // This morning at 6am

            this.SetProximaTitleView(Catalog.GetString("LOG SLEEP", "Manual sleep logging screen title"));

            this.AwakeAtTextLabel.Text = Catalog.GetString("Awake At", "label on button that allows user to set the time that they woke up while logging sleep");
            this.AwakeAtDetailLabel.Text = StringUtils.MonthDayTimeFormat(AwakeAtTime, locale);
            this.AwakeAtTextLabel.TextColor = CrossColor.Named424242;
            this.AwakeAtDetailLabel.TextColor = CrossColor.Named929292;
            this.AwakeAtButton.OnClick += this.OnAwakeAtClicked;

            this.InBedTextLabel.Text = Catalog.GetString("In Bed At", "label on button that allows user to set the time that they went to bed while logging sleep");
            this.InBedDetailLabel.Text = StringUtils.MonthDayTimeFormat(InBedTime, locale);
            this.InBedTextLabel.TextColor = CrossColor.Named424242;
            this.InBedDetailLabel.TextColor = CrossColor.Named929292;
            this.InBedButton.OnClick += this.OnInBedAtClicked;
            AddDots();
        }

        private void OnInBedAtClicked(object sender, EventArgs e)
        {
            AddInBedAtTimePicker();
        }

        private void OnAwakeAtClicked(object sender, EventArgs e)
        {
            AddAwakeAtTimePicker();
        }

        /// <summary>
        /// The checks run in order and the first failure shows its alert and stops. The order is:
        /// non-positive span, span over a day, awake time in the future, then overlap with stored
        /// sleep. Only when all pass is the data saved.
        /// </summary>
        private void OnCheckMarkClicked(object sender, EventArgs e)
        {
            // don't allow 'awake at' to be before the in bed time
            var sleepMilliseconds = (AwakeAtTime - InBedTime).TotalMilliseconds;
            // A zero span is rejected too, so equal times count as going to bed after waking.
            if (sleepMilliseconds <= 0)
            {
                Alert(Catalog.GetString("You cannot have gone to bed after you woke up!", "Letting the user know that the wake up time that they selected is before the in bed time they selected."), false);
            }
            // don't allow more than 24 hours to be logged at once
            else if (sleepMilliseconds > MilliSecondsPerDay)
            {
                Alert(Catalog.GetString("You cannot log more than 24 hours of sleep in a row. Please check your dates."), false);
            }
            else if (AwakeAtTime > DateTime.Now)
            {
                // Checked again here because the defaults never went through the picker clamp.
                Alert(Catalog.GetString("Cannot log sleep in the future."), false);
            }
            else if (new List<SleepItem>(BusinessLayer.GetSleepItems(InBedTime, AwakeAtTime)).Count != 0)
            {
                // Any sleep item that GetSleepItems returns for InBedTime to AwakeAtTime blocks
                // the save; the result is copied into a list only so it can be counted.
                Alert(Catalog.GetString("Sleep has already been recorded during this time.", "Alerts the user that they cannot log more sleep for the given time, due to sleep already having been logged at that time."), false);
            }
            else
            {
                // Each endpoint is split into minute, hour, day, month and a year stored as its
                // offset from 2000.
                var sleepData = new SleepData();

                sleepData.StartMinute = InBedTime.Minute;
                sleepData.StartHour = InBedTime.Hour;
                sleepData.StartDay = InBedTime.Day;
                sleepData.StartMonth = InBedTime.Month;
                sleepData.StartYear = InBedTime.Year - 2000;

                sleepData.EndMinute = AwakeAtTime.Minute;
                sleepData.EndHour = AwakeAtTime.Hour;
                sleepData.EndDay = AwakeAtTime.Day;
                sleepData.EndMonth = AwakeAtTime.Month;
                sleepData.EndYear = AwakeAtTime.Year - 2000;

                // 5 minute increments
                double minutes = (AwakeAtTime - InBedTime).TotalMinutes;
                // Rounds up to whole 5-minute slots. For example, 452 minutes gives 90 full slots
                // with 2 minutes left over, so samples becomes 91.
                int samples = (int)(minutes / 5.0);
                // The loop below runs from 0 to samples inclusive and adds samples + 1 entries, so
                // 452 minutes yields 92 light-sleep values.
                if ((minutes - (5*samples)) > 0.0)
                    samples++;

                // mark all minutes as light sleep
                for (int i = 0; i <= samples; i++)
                    sleepData.SleepTypesPer5Mins.Add((int)BleConnectionManager.SleepType.TYPE_LIGHT);

                // send sleep data to the db
                BusinessLayer.SleepDataReceived(sleepData);

                // refresh the cache
                MessageManager.SendMessage("REFRESH_DATA_CACHE", sleepData.StartDate);

                // refresh UI across all fragments
                MessageManager.SendMessage("UPDATE_VIEW_DATA", null);

                // Shown after the data is stored and both refresh messages are sent.
                Alert(Catalog.GetString("Sleep has been logged"), false);

                // The fragment leaves only on success; every failed check keeps the screen open
                // with its alert.
                DismissSelf();
            }
        }
    }
}

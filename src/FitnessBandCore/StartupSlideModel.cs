/*
 * Carries the content of one startup slide and implements Android's Parcelable so it can be passed
 * in bundles. The constructor that takes a Parcel and WriteToParcel form a pair. The nested
 * creator, exposed as the CREATOR field that Android looks up, rebuilds instances from parcels and
 * allocates typed arrays.
 */
using System;
using Android.OS;

namespace FitnessBandCore
{
    public class StartupSlideModel : Java.Lang.Object, IParcelable
    {
        public string title =  null;
        public string description = null;
        public string backgroundFileName = null;
        public int imageCenterY = 0;

        /// <summary>
        /// Fields are read in the same order WriteToParcel writes them: title, description,
        /// background file name, then center Y. Changing one order without the other misreads every
        /// field.
        /// </summary>
        public StartupSlideModel (Parcel p) {
            this.title = p.ReadString();
            this.description = p.ReadString();
            this.backgroundFileName = p.ReadString();
            this.imageCenterY = p.ReadInt();
        }
        public StartupSlideModel () {}
        #region IParcelable Implementation
        public int DescribeContents ()
        {
            return 0;
        }

        public void WriteToParcel (Parcel dest, ParcelableWriteFlags flags)
        {
            dest.WriteString(this.title);
            dest.WriteString(this.description);
            dest.WriteString(this.backgroundFileName);
            dest.WriteInt(this.imageCenterY);
        }
        /* IParcelableCreator */
        [Java.Interop.ExportField("CREATOR")]
        public static StartupSlideModelCreator GetCreator () {
            return new StartupSlideModelCreator();
        }

        public sealed class StartupSlideModelCreator : Java.Lang.Object, IParcelableCreator {
            public Java.Lang.Object CreateFromParcel (Parcel source)
            {
                return new StartupSlideModel(source);
            }

            public Java.Lang.Object[] NewArray (int size)
            {
                return new StartupSlideModel[size];
            }
        }
        #endregion
    }
}

using System;
using TalroTor.OpenEhrV1.Composition;
using DesignByContract;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using System.ComponentModel;

namespace TalroTor.EhrGateApi.EhrContext
{
    /// <summary>
    /// Context level object for <see>TalroTor.OpenEhrV1.Composition</see> for 
    /// databinding. An OpenEHR <see>VersionedComposition</see> can have multiple 
    /// <see>ContextComposition</see>.
    /// </summary>
    public class ContextComposition : INotifyPropertyChanged
    {
        /// <summary>
        /// No composition data is copied. Every read goes through this reference, so the wrapper
        /// always reflects the current versions.
        /// </summary>
        VersionedComposition versionedComposition;
        PropertyChangedEventHandler onPropertyChanged;

        #region constructor
        /// <summary>
        /// Create a ContextComposition.
        /// Keep a reference to outside creator for communication
        /// </summary>
        /// <param name="versionedComposition">
        /// A VersionedComposition from master
        /// </param>
        internal ContextComposition(VersionedComposition versionedComposition)
        {
            Check.Require(versionedComposition != null, "versionedComposition must not be null");
            this.versionedComposition = versionedComposition;

            // attach listening event on VersionedCompostion
            this.versionedComposition.ListChanged += new ListChangedEventHandler(versionedComposition_ListChanged);
        }

        #endregion


        /// <summary>
        /// Get the Object ID of the underlying VersionedComposition.  Two 
        /// ContextCompositions having the same ObjectId represent the 
        /// same data from master
        /// </summary>
        public HierObjectId ObjectId
        {
            // Records are identified by this uid, not by wrapper reference; one versioned
            // composition can have several wrappers.
            get { return versionedComposition.Uid; }
        }

        /// <summary>
        /// Get the Data in underlying VersionedComposition.
        /// </summary>
        public IComposition Data
        {
            // Returns null when the versioned composition has no trunk version.
            get
            {
                // for currently only the first (main) branch is used.
                // Later change it into CommmittedVersions if needed.
                // A composition builder being edited counts as the data itself, so bound controls
                // write through it.
                return versionedComposition.LatestComposition();
            }
        }

        #region event handler for changes in underlying VersionedComposition

        /// <summary>
        /// Any version list change, including changes to versions other than the latest trunk, is
        /// reported only as a change to Data.
        /// </summary>
        void versionedComposition_ListChanged(object sender, ListChangedEventArgs e)
        {
            // In current version, for efficiency, simply declare the default property 
            // of OpenEHR.Composition has changed
            OnPropertyChanged("Data");
        }

        /// <summary>
        /// Stops listening to the versioned composition once the wrapper is dropped.
        /// </summary>
        internal void Release()
        {
            this.versionedComposition.ListChanged -= new ListChangedEventHandler(versionedComposition_ListChanged);
        }

        #endregion

        #region INotifyPropertyChanged member

        /// <summary>
        /// Implemented explicitly, so subscribers must go through INotifyPropertyChanged; binding
        /// does this.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { onPropertyChanged += value; }
            remove { onPropertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (onPropertyChanged != null)
                onPropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}

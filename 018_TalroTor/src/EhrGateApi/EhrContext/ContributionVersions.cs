/*
 * Sorts the ObjectRefs of a contribution by their Type string. Each COMPOSITION ref adds its
 * versioned object's uid string, in input order, while the FOLDER and EHR_STATUS refs are kept
 * whole. Any other type stops construction with an ApplicationException.
 */
using System;
using System.Collections.Generic;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.EhrGateApi.EhrContext
{
    /// <summary>
    /// Convert an array of ObjectRef into Composition uids(as strings), 
    /// Directory and EhrStatus uids.  This object takes the result of 
    /// <see>VersionedObject.GetVersionUids</see> method.
    /// </summary>
    internal class ContributionVersions
    {
        #region Type names

        /// <summary>
        /// Compared exactly against ObjectRef.Type in a switch, so the match is case-sensitive.
        /// </summary>
        private const string compositionTypeName = "COMPOSITION";
        private const string folderTypeName = "FOLDER";
        private const string ehrStatusTypeName = "EHR_STATUS";

        #endregion

        #region private fields
        string[] compositions;
        /// <summary>
        /// Stays null when no FOLDER ref is given. If several appear, the last one wins.
        /// </summary>
        ObjectRef directory;
        /// <summary>
        /// Stays null when no EHR_STATUS ref is given. If several appear, the last one wins.
        /// </summary>
        ObjectRef ehrStatus;
        #endregion

        #region constructor
        public ContributionVersions(ObjectRef[] versions)
        {

            List<string> compositionList = new List<string>();
            foreach (ObjectRef version in versions)
            {
                switch (version.Type)
                {
                    case compositionTypeName:
                        // The composition ref's id is read as an ObjectVersionId and only its
                        // ObjectId part is kept, without the version part. Two versions of one
                        // composition therefore add the same string twice.
                        ObjectVersionId id = version.Id as ObjectVersionId;
                        compositionList.Add(id.ObjectId.Value);
                        break;

                    case folderTypeName:
                        directory = version;
                        break;

                    case ehrStatusTypeName:
                        ehrStatus = version;
                        break;
                        
                        
                    default:
                        throw new ApplicationException("Unexpected ObjectRef type: "+version.Type);
                }
            }
            compositions = compositionList.ToArray();
        }

        #endregion

        #region public interfaces

        public string[] Compositions
        {
            get { return compositions; }
        }

        public ObjectRef Directory
        {
            get { return directory; }
        }

        public ObjectRef EhrStatus
        {
            get { return ehrStatus; }
        }
        #endregion
    }
}

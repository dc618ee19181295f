/*
 * Defines the editing surface for an EHR status version: the wrapped version, its data and ids,
 * edits of elements and clusters addressed by path, and validation.
 */
using System;
using TalroTor.OpenEhrV1;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.DataTypes.Basic;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Ehr;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Validation;

namespace TalroTor.EhrGate.ArchetypedBuilder
{
	public interface IEhrStatusBuilder : IRmType
	{
		OriginalVersion<EhrStatus> Version { get; }

		EhrStatus Data { get; }

		ObjectVersionId Uid { get; }

		HierObjectId ObjectId { get; }

        void SetElementValue(string path, DataValue value);
        void AddCluster(string path, DvText name);
        void AddElement(string path, DvText name);
        void RemoveAtPath(string path);
        
        /// <summary>
        /// Holds the message from the most recent Validate call.
        /// </summary>
        string ValidationMessage { get; }
        bool Validate();
    }
}

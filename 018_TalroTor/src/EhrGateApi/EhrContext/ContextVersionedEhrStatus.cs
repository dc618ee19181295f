/*
 * Adds builder-aware operations to VersionedEhrStatus: a builder's version can be appended,
 * detected as the latest trunk version, and removed again by Revert.
 */
using System;
using System.Collections.Generic;
using TalroTor.OpenEhrV1.Ehr;
using TalroTor.EhrGate.ArchetypedBuilder;
using TalroTor.OpenEhrV1.Extract.Common;
using DesignByContract;

namespace TalroTor.EhrGateApi.EhrContext
{
    internal class ContextVersionedEhrStatus : VersionedEhrStatus
    {
        internal ContextVersionedEhrStatus(XVersionedObject<EhrStatus> xVersionedObject)
            : base(xVersionedObject)
        {
        }

        internal void AddEhrStatusBuilder(IEhrStatusBuilder builder)
        {
            Check.Require(builder != null, "builder must not be null.");
            // The builder's Version is cast to the concrete change-control Version<EhrStatus>
            // before it is added.
            this.Add((OpenEhrV1.Common.ChangeControl.Version<EhrStatus>)builder.Version);
        }


        internal void Revert()
        {
            // Precondition: the latest trunk version is a builder. This means Revert removes a
            // builder version and never an ordinary committed one.
            Check.Require(this.HasEhrStatusBuilder, "Must have an EhrStatusBuilder");

            //remove only trunk version
            // get latest version
            OpenEhrV1.Common.ChangeControl.Version<EhrStatus> version = this.LatestTrunkVersion();
            this.Remove(version);
        }


        internal bool HasEhrStatusBuilder
        {
            get
            {
                // True when the latest trunk version object itself implements IEhrStatusBuilder.
                return (this.LatestTrunkVersion() as IEhrStatusBuilder) != null;
            }
        }
    }
}

/*
 * Declares the callback type that turns an array of object references into the compositions they
 * point to. IDirectoryBuilder.Validate takes one of these, so directory validation can reach
 * referenced compositions through whatever lookup the caller supplies.
 */
#region Imports

using DesignByContract;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Lanrafen.KnowledgeRepositoryClient;
using Lanrafen.KnowledgeRepositoryClient.EhrMetaData;
using TalroTor.OpenEhrV1;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Directory;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Ehr;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.DataTypes.Basic;
using TalroTor.OpenEhrV1.Composition.Content.Entry;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Terminology;
using TalroTor.OpenEhrV1.Validation;
using TalroTor.OpenEhrV1.Support;
using ArchetypedObjectReference = TalroTor.OpenEhrV1.Support.Identification.ObjectRef;

#endregion

namespace TalroTor.EhrGate.ArchetypedBuilder
{
    public delegate Composition[] GetCompositionsDelegate(ArchetypedObjectReference[] items);
}

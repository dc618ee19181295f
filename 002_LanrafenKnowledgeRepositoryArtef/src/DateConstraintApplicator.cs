using System.Collections.Generic;
using System.Xml;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    /// <summary>
    /// A date constraint carries only the date type the template allows (valueType, e.g.
    /// DV_DATE); the value keeps that type and drops the other date types.
    /// </summary>
    public class DateConstraintApplicator : TsConstraintApplicator
    {
        private static readonly string[] dateTypes = new string[] { "DV_DATE_TIME", "DV_DATE", "DV_TIME" };

        public override void ApplyDataValueConstraint(XmlNode tsConstraintNode, C_COMPLEX_OBJECT archetypeComplexObj)
        {
            XmlAttribute valueType = tsConstraintNode.Attributes == null ? null : tsConstraintNode.Attributes["valueType"];
            if (valueType == null || string.IsNullOrEmpty(valueType.Value))
            {
                return;
            }
            C_ATTRIBUTE value = OperationalTemplateUtilities.EnsureSingleAttribute(archetypeComplexObj, "value", false);
            OperationalTemplateUtilities.EnsureChildWithName<C_COMPLEX_OBJECT>(value, valueType.Value);
            List<C_OBJECT> children = new List<C_OBJECT>(value.children);
            children.RemoveAll(delegate(C_OBJECT child)
            {
                return child.rm_type_name != valueType.Value && System.Array.IndexOf(dateTypes, child.rm_type_name) >= 0;
            });
            value.children = children.ToArray();
        }
    }
}

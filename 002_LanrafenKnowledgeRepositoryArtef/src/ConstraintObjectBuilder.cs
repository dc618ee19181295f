/*
 * Places a primitive constraint beneath a data-value attribute of a complex constraint object,
 * creating any missing pieces on the way. These are the attribute named dvAttributeName, a complex
 * object of the RM_TYPE_DV_TEXT type as its first child, and the attribute named
 * primitiveAttributeName on that object. The primitive constraint then either replaces an existing
 * child with the same rm_type_name or is added to that attribute's children.
 */
using System.Collections.Generic;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
	public class ConstraintObjectBuilder
	{
		public static void ApplyDataValuePrimitiveConstraint(C_OBJECT parentConstraintObject, string dvAttributeName,
			string primitiveAttributeName, C_PRIMITIVE_OBJECT primitiveObjectConstraint)
		{
			DesignByContract.Check.Require(parentConstraintObject is C_COMPLEX_OBJECT);
			C_COMPLEX_OBJECT parentConstraintComplexObject = parentConstraintObject as C_COMPLEX_OBJECT;
			C_ATTRIBUTE dvConstraintAttribute = null;

			// This list is a copy, and it is written back to the parent only when a new attribute
			// is added; an attribute that is found is changed in place through its reference.
			List<C_ATTRIBUTE> attributes =
				parentConstraintComplexObject.attributes == null ? new List<C_ATTRIBUTE>(1) : new List<C_ATTRIBUTE>(parentConstraintComplexObject.attributes);

			foreach (C_ATTRIBUTE attribute in attributes)
			{
				if (attribute.rm_attribute_name == dvAttributeName)
				{
					dvConstraintAttribute = attribute;
					break;
				}
			}
			if (dvConstraintAttribute == null)
			{
				dvConstraintAttribute = new C_SINGLE_ATTRIBUTE();
				dvConstraintAttribute.rm_attribute_name = dvAttributeName;
				// A created data-value attribute is optional and non-repeating, while the
				// data-value object and primitive attribute created below are mandatory.
				dvConstraintAttribute.existence = OperationalTemplateUtilities.CreateOptionalNonRepeatingInterval();
				attributes.Add(dvConstraintAttribute);
				parentConstraintComplexObject.attributes = attributes.ToArray();
			}

			if (dvConstraintAttribute.children == null)
			{
				// A new one-element array holds null, so the type check below then creates the
				// data-value object.
				dvConstraintAttribute.children = new C_OBJECT[1];
			}


			C_COMPLEX_OBJECT dvConstraintObject;
			// Only the first child slot is used; an empty slot, or a first child that is not a
			// C_COMPLEX_OBJECT, gets a new data-value object.
			if (!(dvConstraintAttribute.children[0] is C_COMPLEX_OBJECT))
			{
				dvConstraintObject = new C_COMPLEX_OBJECT();
				dvConstraintObject.rm_type_name = Constants.RM_TYPE_DV_TEXT;
				dvConstraintObject.occurrences = OperationalTemplateUtilities.CreateMandatoryNotRepeatingInterval();
				dvConstraintObject.node_id = "";
				dvConstraintAttribute.children[0] = dvConstraintObject;
			}
			else
			{
				dvConstraintObject = dvConstraintAttribute.children[0] as C_COMPLEX_OBJECT;
			}


			C_ATTRIBUTE primitiveConstraintAttribute = null;
			List<C_ATTRIBUTE> primitiveConstraintAttributes;

			if (dvConstraintObject.attributes == null)
			{
				primitiveConstraintAttributes = new List<C_ATTRIBUTE>(1);
			}
			else
			{
				primitiveConstraintAttributes = new List<C_ATTRIBUTE>(dvConstraintObject.attributes);
			}

			foreach (C_ATTRIBUTE attribute in primitiveConstraintAttributes)
			{
				if (attribute.rm_attribute_name == primitiveAttributeName)
				{
					primitiveConstraintAttribute = attribute;
					break;
				}
			}
			if (primitiveConstraintAttribute == null)
			{
				primitiveConstraintAttribute = new C_SINGLE_ATTRIBUTE();
				primitiveConstraintAttribute.rm_attribute_name = primitiveAttributeName;
				primitiveConstraintAttribute.existence = OperationalTemplateUtilities.CreateMandatoryNotRepeatingInterval();
				primitiveConstraintAttributes.Add(primitiveConstraintAttribute);
			}

			// Written back in both cases; for an existing attribute this only rebuilds an array
			// with the same contents.
			dvConstraintObject.attributes = primitiveConstraintAttributes.ToArray();

			// With no children yet, the primitive constraint becomes the only child and no type
			// match is needed.
			if (primitiveConstraintAttribute.children == null)
			{
				primitiveConstraintAttribute.children = new C_OBJECT[1];
                primitiveConstraintAttribute.children[0] = primitiveObjectConstraint;
				return;
			}


			// Replaces the first existing child with the same primitive rm_type_name; if no child
			// has that type, the constraint is appended to the children.
			int primitiveObjectIndex = -1;
			for (int i = 0; i < primitiveConstraintAttribute.children.Length; i++)
			{
				if ((primitiveConstraintAttribute.children[i] as C_PRIMITIVE_OBJECT) != null &&
					(primitiveConstraintAttribute.children[i] as C_PRIMITIVE_OBJECT).rm_type_name == primitiveObjectConstraint.rm_type_name)
				{
					primitiveObjectIndex = i;
					break;
				}

			}
			if (primitiveObjectIndex > -1)
			{
                primitiveConstraintAttribute.children[primitiveObjectIndex] = primitiveObjectConstraint;
			}
			else
			{
				List<C_OBJECT> primitiveChildren = new List<C_OBJECT>(primitiveConstraintAttribute.children);
				primitiveChildren.Add(primitiveObjectConstraint);
				primitiveConstraintAttribute.children = primitiveChildren.ToArray();
			}
		}
	}
}

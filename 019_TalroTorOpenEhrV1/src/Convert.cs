/*
 * Turns objects of the Its XML schema classes into reference model objects by a round trip through
 * XML. ToXml serializes the Its object into a fresh XmlDocument and sets its xsi:type to the Its
 * class name, then the reference model's XmlSerializer reads that element back. The typed To
 * methods all go through ToRmObject, which picks the type to read as. Versions take their own path
 * through DeserializeVersion, and no state is kept between calls.
 */
using System;
using System.Xml;
using DesignByContract;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.DataStructures.ItemStructure;
using TalroTor.OpenEhrV1.DataTypes.Basic;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;
using Its = OpenEhr.V1.Its.Xml.RM;

namespace TalroTor.OpenEhrV1
{
    /// <summary>
    /// Converts objects of the openEHR XML schema's classes (OpenEhr.V1.Its.Xml.RM), as a web
    /// service hands them over, into reference model objects: each is written as the XML of its
    /// type and read back by the reference model's <see cref="XmlSerializer"/>.
    /// </summary>
    public static class Convert
    {
        /// <summary>
        /// The XML Schema instance namespace, so the attribute ToXml sets is xsi:type and not a
        /// plain type attribute.
        /// </summary>
        private const string XsiNamespace = "http://www.w3.org/2001/XMLSchema-instance";

        public static DataValue ToDataValue(Its.DATA_VALUE dataValue)
        {
            return (DataValue)ToRmObject(dataValue, typeof(DataValue));
        }

        public static Locatable ToLocatable(Its.LOCATABLE locatable)
        {
            return (Locatable)ToRmObject(locatable, typeof(Locatable));
        }

        public static ObjectId ToObjectId(Its.OBJECT_ID objectId)
        {
            return (ObjectId)ToRmObject(objectId, typeof(ObjectId));
        }

        public static ObjectRef ToObjectRef(Its.OBJECT_REF objectRef)
        {
            return (ObjectRef)ToRmObject(objectRef, typeof(ObjectRef));
        }

        public static PartyProxy ToPartyProxy(Its.PARTY_PROXY partyProxy)
        {
            return (PartyProxy)ToRmObject(partyProxy, typeof(PartyProxy));
        }

        public static CodePhrase ToCodePhrase(Its.CODE_PHRASE codePhrase)
        {
            return (CodePhrase)ToRmObject(codePhrase, typeof(CodePhrase));
        }

        public static TermMapping ToTermMapping(Its.TERM_MAPPING termMapping)
        {
            return (TermMapping)ToRmObject(termMapping, typeof(TermMapping));
        }

        public static FeederAudit ToFeederAudit(Its.FEEDER_AUDIT feederAudit)
        {
            return (FeederAudit)ToRmObject(feederAudit, typeof(FeederAudit));
        }

        public static Version<T> ToVersion<T>(Its.VERSION version)
            where T : class
        {
            // Checked here because this path skips ToRmObject's check; a null would otherwise fail
            // later at GetType in ToXml.
            Check.Require(version != null, "version must not be null");
            return XmlSerializer.DeserializeVersion<T>(new XmlNodeReader(ToXml(version)));
        }

        private static object ToRmObject(object itsObject, Type declaredType)
        {
            Check.Require(itsObject != null, "the object to convert must not be null");

            // the events of a history hold item structures
            Type rmClass = XmlSerializer.RmClass(itsObject.GetType().Name);
            // An open generic class cannot be read into, so it is closed over ItemStructure. For
            // example, if RmClass maps the Its class name to History<>, declaredType becomes
            // History<ItemStructure> in place of the caller's Locatable.
            if (rmClass != null && rmClass.IsGenericTypeDefinition)
                declaredType = rmClass.MakeGenericType(typeof(ItemStructure));
            return XmlSerializer.ReadContent(new XmlNodeReader(ToXml(itsObject)), declaredType);
        }

        /// <summary>
        /// The object's XML, its xsi:type the name of its schema type.
        /// </summary>
        private static XmlElement ToXml(object itsObject)
        {
            XmlDocument document = new XmlDocument();
            // The writer from AppendChild adds its nodes to the document when it is disposed, so
            // DocumentElement is read only after the using block ends.
            using (XmlWriter writer = document.CreateNavigator().AppendChild())
            {
                // Fully qualified because XmlSerializer alone names the reference model's
                // serializer in this scope.
                new System.Xml.Serialization.XmlSerializer(itsObject.GetType()).Serialize(writer, itsObject);
            }
            XmlElement element = document.DocumentElement;
            // Marks the element with the Its class name, so an Its.DV_TEXT gives xsi:type DV_TEXT
            // and the reader can pick the concrete subclass of the declared type.
            element.SetAttribute("type", XsiNamespace, itsObject.GetType().Name);
            return element;
        }
    }
}

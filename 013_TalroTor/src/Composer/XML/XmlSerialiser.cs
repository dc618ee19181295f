/*
 * Turns a VERSION and the object tree under it into XML text in one pass of an XmlWriter.
 * SerialiseVersionToXML writes the envelope, then hands the data to WriteObject, which recurses
 * through ContainedObjects and names each child element after its PathPrefix. Typed values go
 * through WriteDataValue. Coded texts, code phrases and object references are written by helpers
 * that skip null input, while WriteId needs a non-null id. Elements appear in the order the calls
 * are made, so moving a call moves the element in the output.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using EhrClasses;
using EhrClasses.openEHR;
using EhrClasses.openEHR.ChangeControl;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_structures;
using EhrClasses.openEHR.Data_types;
using EhrReaders;

namespace Composer.XML
{
	/// <summary>
	/// Writes a version of EhrClasses objects as a "version" element of the openEHR XML schema
	/// (http://schemas.openehr.org/v1): its identity, contribution, commit audit, data and
	/// lifecycle state. Each contained object is written under the attribute it stands in, with its
	/// class as xsi:type; the rubrics of openEHR codes come from the terminology.
	/// </summary>
	public class XmlSerialiser
	{
		/// <summary>
		/// Every element is written in this namespace; the type attributes go in XsiNamespace
		/// instead.
		/// </summary>
		private const string Namespace = "http://schemas.openehr.org/v1";
		private const string XsiNamespace = "http://www.w3.org/2001/XMLSchema-instance";

		/// <summary>
		/// Read only by WriteCodedText, to fill in the rubric of an openehr code that has no text.
		/// </summary>
		private readonly TerminologyAccess _terminology;

		public XmlSerialiser(TerminologyAccess a_terminology)
		{
			_terminology = a_terminology;
		}

		/// <summary>The version's XML; a_indent is the number of spaces each level is indented by (0: none).</summary>
		public string SerialiseVersionToXML(VERSION a_version, int a_indent)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			// With a_indent 0, indenting is off and IndentChars is empty; with 2, each nesting
			// level adds two spaces. The XML declaration is left out, so the string begins at the
			// version element.
			settings.Indent = a_indent > 0;
			settings.IndentChars = new string(' ', a_indent);
			StringWriter text = new StringWriter();
			// Disposing the writer at the end of the using block flushes it into text, so the
			// string is read only after the block closes.
			using (XmlWriter writer = XmlWriter.Create(text, settings))
			{
				writer.WriteStartElement("version", Namespace);
				// Declares the xsi prefix once on the root, so every later type attribute in
				// XsiNamespace reuses it.
				writer.WriteAttributeString("xmlns", "xsi", null, XsiNamespace);
				writer.WriteAttributeString("type", XsiNamespace, a_version.GetType().Name);
				WriteObjectRef(writer, "contribution", a_version.Contribution);
				writer.WriteStartElement("commit_audit", Namespace);
				writer.WriteElementString("system_id", Namespace, a_version.CommitAudit.SystemID);
				writer.WriteStartElement("committer", Namespace);
				// A committer that is not a PARTY_IDENTIFIED, null included, is written as
				// PARTY_SELF with no name.
				PARTY_IDENTIFIED committer = a_version.CommitAudit.Committer as PARTY_IDENTIFIED;
				writer.WriteAttributeString("type", XsiNamespace, committer != null ? "PARTY_IDENTIFIED" : "PARTY_SELF");
				if (committer != null)
					writer.WriteElementString("name", Namespace, committer.Name);
				writer.WriteEndElement();
				writer.WriteStartElement("time_committed", Namespace);
				// The time committed is the local clock when this method runs, in a format with no
				// time zone.
				writer.WriteElementString("value", Namespace, DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
				writer.WriteEndElement();
				WriteCodedText(writer, "change_type", a_version.CommitAudit.ChangeType);
				writer.WriteEndElement();
				// The version's UID must be set, because WriteId reads its Value.
				WriteId(writer, "uid", "OBJECT_VERSION_ID", a_version.UID);
				if (a_version.PrecedingVersionUID != null)
					WriteId(writer, "preceding_version_uid", "OBJECT_VERSION_ID", a_version.PrecedingVersionUID);
				if (a_version.Data != null)
					WriteObject(writer, "data", a_version.Data);
				WriteCodedText(writer, "lifecycle_state", a_version.LifeCycleState);
				writer.WriteEndElement();
			}
			return text.ToString();
		}

		/// <summary>
		/// Writes one object as an element named by a_attribute. It writes the header (type, node
		/// id, name, uid, archetype details), then the composition or entry fields, then each child
		/// recursively, and for an ELEMENT its value last.
		/// </summary>
		private void WriteObject(XmlWriter a_writer, string a_attribute, EHR_OBJECT a_object)
		{
			a_writer.WriteStartElement(a_attribute, Namespace);
			// an event of the archetype's abstract EVENT not made an interval event is a point event
			a_writer.WriteAttributeString("type", XsiNamespace, a_object.GetType() == typeof(EVENT) ? "POINT_EVENT" : a_object.GetType().Name);
			// The node id written is the archetype id for an archetype root, otherwise the node
			// id, matching PathId.
			a_writer.WriteAttributeString("archetype_node_id", a_object.IsArchetyped ? a_object.ArchetypeID.Value : a_object.NodeID);
			// With no name set, the name is a plain text made from the archetype meaning.
			WriteText(a_writer, "name", a_object.Name ?? new DV_TEXT(a_object.Meaning));
			if (a_object.Uid != null)
				WriteId(a_writer, "uid", a_object.Uid.GetType().Name, a_object.Uid);
			if (a_object.IsArchetyped)
			{
				a_writer.WriteStartElement("archetype_details", Namespace);
				WriteId(a_writer, "archetype_id", null, a_object.ArchetypeID);
				COMPOSITION root = a_object as COMPOSITION;
				if (root != null && root.TemplateId != null)
					WriteId(a_writer, "template_id", null, root.TemplateId);
				// Only a composition can supply rm_version; every other archetype root is written
				// with 1.0.1.
				a_writer.WriteElementString("rm_version", Namespace, root != null && root.RmVersion != null ? root.RmVersion : "1.0.1");
				a_writer.WriteEndElement();
			}

			COMPOSITION composition = a_object as COMPOSITION;
			if (composition != null)
			{
				WriteCodePhrase(a_writer, "language", composition.Language);
				WriteCodePhrase(a_writer, "territory", composition.Territory);
				WriteCodedText(a_writer, "category", composition.Category);
				a_writer.WriteStartElement("composer", Namespace);
				PARTY_IDENTIFIED composer = composition.Composer as PARTY_IDENTIFIED;
				a_writer.WriteAttributeString("type", XsiNamespace, composer != null ? "PARTY_IDENTIFIED" : "PARTY_SELF");
				if (composer != null)
					a_writer.WriteElementString("name", Namespace, composer.Name);
				a_writer.WriteEndElement();
				// The context is written here by hand because a composition's ContainedObjects
				// returns only its content, and the child loop below skips EVENT_CONTEXT objects.
				if (composition.Context != null)
				{
					a_writer.WriteStartElement("context", Namespace);
					// a start time not yet set is left out
					if (composition.Context.StartTime.Value != null)
						WriteDataValue(a_writer, "start_time", composition.Context.StartTime);
					WriteCodedText(a_writer, "setting", composition.Context.Setting);
					a_writer.WriteEndElement();
				}
			}

			// For an entry, a Subject that is not a PARTY_IDENTIFIED is written as PARTY_SELF.
			ENTRY entry = a_object as ENTRY;
			if (entry != null)
			{
				WriteCodePhrase(a_writer, "language", entry.Language);
				WriteCodePhrase(a_writer, "encoding", entry.Encoding);
				a_writer.WriteStartElement("subject", Namespace);
				PARTY_IDENTIFIED subject = entry.Subject as PARTY_IDENTIFIED;
				a_writer.WriteAttributeString("type", XsiNamespace, subject != null ? "PARTY_IDENTIFIED" : "PARTY_SELF");
				if (subject != null)
					a_writer.WriteElementString("name", Namespace, subject.Name);
				a_writer.WriteEndElement();
			}
			if (a_object is HISTORY)
				WriteDataValue(a_writer, "origin", ((HISTORY)a_object).Origin);
			if (a_object is EVENT)
				WriteDataValue(a_writer, "time", ((EVENT)a_object).Time);

			// Each child becomes an element named after its PathPrefix. Null children, patterns
			// still of Prototype status and event contexts are not written.
			foreach (EHR_OBJECT contained in a_object.ContainedObjects())
			{
				if (contained != null && contained.Status != EHR_OBJECT.ObjectStatus.Prototype && !(contained is EVENT_CONTEXT))
					WriteObject(a_writer, contained.PathPrefix, contained);
			}

			// The value is preferred; null_flavour is written only when there is no value or the
			// value reports isNull.
			ELEMENT element = a_object as ELEMENT;
			if (element != null)
			{
				if (element.DataValue != null && !element.DataValue.isNull())
					WriteDataValue(a_writer, "value", element.DataValue);
				else if (element.NullFlavor != null)
					WriteCodedText(a_writer, "null_flavour", element.NullFlavor);
			}
			a_writer.WriteEndElement();
		}

		/// <summary>
		/// Picks the XML form by runtime type, testing DV_TEXT first so that coded texts also reach
		/// WriteText. Null writes nothing, and any type not listed throws NotSupportedException.
		/// </summary>
		private void WriteDataValue(XmlWriter a_writer, string a_attribute, DATA_VALUE a_value)
		{
			if (a_value == null)
				return;
			if (a_value is DV_TEXT)
				WriteText(a_writer, a_attribute, (DV_TEXT)a_value);
			else if (a_value is DV_DATE_TIME)
			{
				a_writer.WriteStartElement(a_attribute, Namespace);
				a_writer.WriteAttributeString("type", XsiNamespace, "DV_DATE_TIME");
				a_writer.WriteElementString("value", Namespace, ((DV_DATE_TIME)a_value).Value);
				a_writer.WriteEndElement();
			}
			else if (a_value is DV_QUANTITY || a_value is DV_COUNT)
			{
				// the text form of a quantity is its magnitude, a space and its units
				string[] parts = a_value.ToString().Split(new char[] { ' ' }, 2);
				// Splitting at the first space only keeps multi-word units whole: "1.5 l per min"
				// gives magnitude 1.5 and units "l per min". For a count such as "3" there is one
				// part, and no units element is written.
				a_writer.WriteStartElement(a_attribute, Namespace);
				a_writer.WriteAttributeString("type", XsiNamespace, a_value.GetType().Name);
				a_writer.WriteElementString("magnitude", Namespace, parts[0]);
				if (a_value is DV_QUANTITY)
					a_writer.WriteElementString("units", Namespace, parts.Length > 1 ? parts[1] : "");
				a_writer.WriteEndElement();
			}
			else if (a_value is DV_DURATION)
			{
				a_writer.WriteStartElement(a_attribute, Namespace);
				a_writer.WriteAttributeString("type", XsiNamespace, "DV_DURATION");
				a_writer.WriteElementString("value", Namespace, a_value.ToString());
				a_writer.WriteEndElement();
			}
			else if (a_value is DV_PROPORTION)
			{
				DV_PROPORTION proportion = (DV_PROPORTION)a_value;
				a_writer.WriteStartElement(a_attribute, Namespace);
				a_writer.WriteAttributeString("type", XsiNamespace, "DV_PROPORTION");
				// The round-trip format and the invariant culture keep full precision and a '.'
				// decimal point whatever the machine's locale.
				a_writer.WriteElementString("numerator", Namespace, proportion.Numerator.ToString("R", CultureInfo.InvariantCulture));
				a_writer.WriteElementString("denominator", Namespace, proportion.Denominator.ToString("R", CultureInfo.InvariantCulture));
				// The proportion kind is written as the integer of its enum value.
				a_writer.WriteElementString("type", Namespace, ((int)proportion.Type).ToString(CultureInfo.InvariantCulture));
				// A precision of -1 or less is treated as unset, and the element is left out.
				if (proportion.Precision > -1)
					a_writer.WriteElementString("precision", Namespace, proportion.Precision.ToString(CultureInfo.InvariantCulture));
				a_writer.WriteEndElement();
			}
			else
				throw new NotSupportedException(a_value.GetType().Name + " values are not written as XML.");
		}

		/// <summary>
		/// A coded text is passed to WriteCodedText, so it is typed DV_CODED_TEXT and carries a
		/// defining_code; any other text becomes a plain DV_TEXT.
		/// </summary>
		private void WriteText(XmlWriter a_writer, string a_attribute, DV_TEXT a_text)
		{
			DV_CODED_TEXT coded = a_text as DV_CODED_TEXT;
			if (coded != null)
			{
				WriteCodedText(a_writer, a_attribute, coded);
				return;
			}
			a_writer.WriteStartElement(a_attribute, Namespace);
			a_writer.WriteAttributeString("type", XsiNamespace, "DV_TEXT");
			a_writer.WriteElementString("value", Namespace, a_text.Text);
			a_writer.WriteEndElement();
		}

		/// <summary>
		/// A coded text; one not yet coded whose constraint allows a single value stands for that
		/// value, and an openEHR code without its text takes the terminology's rubric.
		/// </summary>
		private void WriteCodedText(XmlWriter a_writer, string a_attribute, DV_CODED_TEXT a_text)
		{
			// An uncoded text whose constraint allows exactly one value is written as that value,
			// cast to DV_CODED_TEXT.
			if (a_text != null && a_text.DefiningCode == null && a_text.AllowedValues.Count == 1)
				a_text = (DV_CODED_TEXT)a_text.AllowedValues[0];
			// Without a defining code nothing is written, so the element is omitted rather than
			// left empty.
			if (a_text == null || a_text.DefiningCode == null)
				return;
			string text = a_text.Text;
			// Only openehr codes get a looked-up rubric, always in English; codes of other
			// terminologies keep an empty text.
			if (string.IsNullOrEmpty(text) && a_text.DefiningCode.TerminologyID.Value == "openehr")
				text = _terminology.RubricForCode(a_text.DefiningCode.CodeString, "en");
			a_writer.WriteStartElement(a_attribute, Namespace);
			a_writer.WriteAttributeString("type", XsiNamespace, "DV_CODED_TEXT");
			a_writer.WriteElementString("value", Namespace, text);
			WriteCodePhrase(a_writer, "defining_code", a_text.DefiningCode);
			a_writer.WriteEndElement();
		}

		/// <summary>
		/// terminology_id is written without a type attribute, since null is passed as the type.
		/// </summary>
		private static void WriteCodePhrase(XmlWriter a_writer, string a_attribute, CODE_PHRASE a_code)
		{
			if (a_code == null)
				return;
			a_writer.WriteStartElement(a_attribute, Namespace);
			WriteId(a_writer, "terminology_id", null, a_code.TerminologyID);
			a_writer.WriteElementString("code_string", Namespace, a_code.CodeString);
			a_writer.WriteEndElement();
		}

		private static void WriteObjectRef(XmlWriter a_writer, string a_attribute, OBJECT_REF a_ref)
		{
			if (a_ref == null)
				return;
			a_writer.WriteStartElement(a_attribute, Namespace);
			// The id's type attribute is the runtime class name of the referenced id.
			WriteId(a_writer, "id", a_ref.Id.GetType().Name, a_ref.Id);
			a_writer.WriteElementString("namespace", Namespace, a_ref.NameSpace);
			a_writer.WriteElementString("type", Namespace, a_ref.Type);
			a_writer.WriteEndElement();
		}

		/// <summary>
		/// A null a_type writes no type attribute; archetype_id, template_id and terminology_id are
		/// written that way.
		/// </summary>
		private static void WriteId(XmlWriter a_writer, string a_attribute, string a_type, OBJECT_ID a_id)
		{
			a_writer.WriteStartElement(a_attribute, Namespace);
			if (a_type != null)
				a_writer.WriteAttributeString("type", XsiNamespace, a_type);
			a_writer.WriteElementString("value", Namespace, a_id.Value);
			a_writer.WriteEndElement();
		}
	}
}

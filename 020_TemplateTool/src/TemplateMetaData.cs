/*
 * Lets a property grid edit a template's metadata and a node's terminology bindings.
 * TemplateMetaData wraps a TEMPLATE and its tree node. Its constructor fills in a missing id,
 * description and other_details, and each setter writes straight into the template and flags the
 * owning templateDisplay as dirty. The UITypeEditor subclasses open drop-down or dialog editors
 * for array and binding properties and hand the edited result back to the grid as the new value.
 * TerminologyValueSetConstraint builds the display text for binding properties from the
 * NodeProperties behind the grid's selected object.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Text.RegularExpressions;
using System.Windows.Forms.Design;
using System.Linq;

using EhrReaders;
using EhrReaders.Template;
using TemplateTool.Metadata;
using TemplateTool.Internationalisation;

#pragma warning disable 1591

namespace TemplateTool
{
	#region Template Meta Data Editor

	/// <summary>
	/// Exposes one TEMPLATE to the property grid; the TT attributes supply the localised name,
	/// category and description for each property.
	/// </summary>
	public class TemplateMetaData
	{
		EhrReaders.Template.TEMPLATE currentTemplate;
		TreeEhrNode currentNode;

		[Browsable(false)]
		public TEMPLATE CurrentTemplate
		{
			get { return currentTemplate; }
		}

		/// <summary>
		/// The defaults are applied here so the getters below can read description and
		/// description.details without null checks on a template that had no description.
		/// </summary>
		public TemplateMetaData(TEMPLATE template, TreeEhrNode node)
		{
			currentNode = node;
			currentTemplate = template;

			// A null or empty id is replaced by a new GUID string, and the display is marked dirty
			// because the template itself was changed.
			if (currentTemplate.id == null | currentTemplate.id == "")
			{
				currentTemplate.id = Guid.NewGuid().ToString();
				// node may be null here; SetTemplateDisplayIsDirty then does nothing.
				SetTemplateDisplayIsDirty(node);
			}
			if (currentTemplate.description == null)
			{
				currentTemplate.description = new RESOURCE_DESCRIPTION();
				currentTemplate.description.details = new RESOURCE_DESCRIPTION_ITEM();
			}
			// Seeds user-defined metadata from the rows of MetadataForm.Properties, using column 1
			// as key and column 2 as value. With zero rows other_details stays null. The form is
			// created only to read these rows and is closed at once.
			if (currentTemplate.description.other_details == null)
			{
				MetadataForm newForm = new TemplateTool.Metadata.MetadataForm();
				DataRow[] rows = newForm.Properties;
				if (rows.Length > 0)
				{
					// Array.CreateInstance with this element type gives the same result as new
					// dictionaryItem[rows.Length].
					currentTemplate.description.other_details = Array.CreateInstance(typeof(dictionaryItem), rows.Length) as dictionaryItem[];

					for (int count = 0; count < rows.Length; count++)
					{
						currentTemplate.description.other_details[count] = new dictionaryItem();
						currentTemplate.description.other_details[count].key = rows[count][1].ToString();
						currentTemplate.description.other_details[count].value = rows[count][2].ToString();
					}
				}
				newForm.Close();
			}
		}

		[TTDescription("TemplateName")]
		[TTCategory("TemplateIdentification")]
		[TTDisplayName("TemplateNodePropertyName")]
		public string Name
		{
			get { return currentTemplate.name; }
			// Unlike SetTemplateDisplayIsDirty, this setter needs currentNode and its TreeView to
			// be non-null. The tree's form must be a DockedTemplateDisplay, because the tab title
			// is set to the new name.
			set 
			{ 
				currentTemplate.name = value;

				DockedTemplateDisplay d = (DockedTemplateDisplay)(currentNode.TreeView.FindForm());
				d.TabText = value;
				SetTemplateDisplayIsDirty(currentNode);
				currentNode.TreeView.Refresh();
			}
		}

		[TTDisplayName("TemplateNodePropertyID")]
		[TTCategory("TemplateIdentification")]
		[TTDescription("TemplateID")]
		public string ID
		{
			get { return currentTemplate.id; }
			// Changes only the stored id; nothing here checks that the new value is unique or
			// non-empty.
			set
			{
				currentTemplate.id = value;
				SetTemplateDisplayIsDirty(currentNode);
				currentNode.TreeView.Refresh();
			}
		}

		[TTDescription("TemplatePurpose")]
		[TTDisplayName("TemplateNodePropertyPurpose")]
		[TTCategory("TemplateIdentification")]
		public string Purpose
		{
			get { return currentTemplate.description.details.purpose; }
			set
			{
				currentTemplate.description.details.purpose = value;
				SetTemplateDisplayIsDirty(currentNode);
				currentNode.TreeView.Refresh();
			}
		}

		[TTDisplayName("TemplateNodePropertyUse")]
		[TTDescription("TemplateUseConsiderations")]
		[TTCategory("TemplateUse")]
		public string Use
		{
			get { return currentTemplate.description.details.use; }
			set
			{
				currentTemplate.description.details.use = value;
				SetTemplateDisplayIsDirty(currentNode);
			}
		}

		[TTCategory("TemplateUse")]
		[TTDisplayName("TemplateNodePropertyMisuse")]
		[TTDescription("TemplateShouldNotBeUsedThisWay")]
		public string Misuse
		{
			get { return currentTemplate.description.details.misuse; }
			set 
			{ 
				currentTemplate.description.details.misuse = value;
				SetTemplateDisplayIsDirty(currentNode);
			}
		}

		[TTDisplayName("TemplateNodePropertyLifeCycleState")]
		[TTCategory("TemplateAuthorship")]
		[TTDescription("TemplateLifeCycleState")]
		public string LifecycleState
		{
			get { return currentTemplate.description.lifecycle_state; }
			set 
			{ 
				currentTemplate.description.lifecycle_state = value;
				SetTemplateDisplayIsDirty(currentNode);
			}
		}

		/// <summary>
		/// The grid shows the array through ConstraintArray and edits it with StringListEditor,
		/// which removes empty entries. A saved list therefore never holds null or empty strings.
		/// </summary>
		[TTDescription("TemplateKeywords")]
		[TypeConverter(typeof(ConstraintArray))]
		[TTDisplayName("TemplateNodePropertyKeywords")]
		[TTCategory("TemplateAuthorship")]
		[Editor(typeof(StringListEditor), typeof(UITypeEditor))]
		public string[] Keywords
		{
			get { return currentTemplate.description.details.keywords; }
			set 
			{ 
				currentTemplate.description.details.keywords = value;
				SetTemplateDisplayIsDirty(currentNode);
			}
		}

		[TTDisplayName("TemplateNodePropertyOtherContributors")]
		[TTDescription("TemplateOtherContributors")]
		[TTCategory("TemplateAuthorship")]
		[Editor(typeof(StringListEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ConstraintArray))]
		public string[] OtherContributors
		{
			get { return currentTemplate.description.other_contributors; }
			set 
			{ 
				currentTemplate.description.other_contributors = value;
				SetTemplateDisplayIsDirty(currentNode);
			}
		}

		/// <summary>
		/// Edited through KeyValueListEditor; a pair is dropped only when both its key and its
		/// value are empty.
		/// </summary>
		[TTDisplayName("TemplateNodePropertyOriginalAuthor")]
		[Editor(typeof(KeyValueListEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ConstraintArray))]
		[TTDescription("TemplateOriginalAuthor")]
		[TTCategory("TemplateAuthorship")]
		public dictionaryItem[] OriginalAuthor
		{
			get { return currentTemplate.description.original_author; }
			set 
			{ 
				currentTemplate.description.original_author = value;
				SetTemplateDisplayIsDirty(currentNode);
			}
		}

		[TTCategory("TemplateAuthorship")]
		[TTDisplayName("TemplateNodePropertyCopyright")]
		[TTDescription("TemplateCopyright")]
		public string Copyright
		{
			get { return currentTemplate.description.details.copyright; }
			set
			{
				currentTemplate.description.details.copyright = value;
				SetTemplateDisplayIsDirty(currentNode);
			}
		}

		/// <summary>
		/// Edited through DictionaryStringsEditor, which also gives its editor the template from
		/// CurrentTemplate.
		/// </summary>
		[TTDescription("TemplateDetailsFromUserDeterminedMetaData")]
		[Editor(typeof(DictionaryStringsEditor), typeof(UITypeEditor))]
		[TTDisplayName("TemplateOtherDetails")]
		[TTCategory("TemplateUserDefinedMetaData")]
		[TypeConverter(typeof(ConstraintArray))]
		public dictionaryItem[] OtherDetails
		{
			get { return currentTemplate.description.other_details; }
			set 
			{ 
				currentTemplate.description.other_details = value;
				SetTemplateDisplayIsDirty(currentNode);
			}
		}

		/// <summary>
		/// The tree view's direct parent must be a templateDisplay, or the cast throws
		/// InvalidCastException.
		/// </summary>
		void SetTemplateDisplayIsDirty(TreeEhrNode node)
		{
			if (node != null)
			{
				templateDisplay td = (templateDisplay)(node.TreeView.Parent);
				td.IsDirty = true;
			}
		}
	}
	#endregion

	#region DictionaryStringsEditor

    /// <summary>
    /// Edits OtherDetails in a DictionaryEditor control. The grid's selected object must be a
    /// TemplateMetaData, so that the current template can be passed along.
    /// </summary>
    public class DictionaryStringsEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Without an editor service the value is returned unchanged. Otherwise DropDownControl
        /// blocks until the control closes, and its Dictionary then becomes the new value.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (edSvc != null)
            {
                DictionaryEditor dictEditor = new DictionaryEditor();

                TemplateMetaData tmpObject = context.Instance as TemplateMetaData;
                dictEditor.CurrentTemplate = tmpObject.CurrentTemplate;
                dictEditor.Dictionary = value as dictionaryItem[];
                edSvc.DropDownControl(dictEditor);

                value = dictEditor.Dictionary;
            }
            return value;
        }
    }

	#endregion

	#region GenericEditors

	/// <summary>
	/// Edits a string[] in an ObjectGridEditor by wrapping each string in a StringItem row.
	/// </summary>
	public class StringListEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if (edSvc != null)
			{
				// A null value, or one that isn't a string[], starts the grid empty.
				var data = from v in value as string[] ?? new string[0]
						   select new StringItem { Value = v };

				var editor = new ObjectGridEditor<StringItem>(data);
				edSvc.DropDownControl(editor);

				// Empty rows are discarded, so ["a", "", "b"] comes back as ["a", "b"]. The result
				// is always a new array, even when the input was null.
				value = editor.Data
					.Where(v => !string.IsNullOrEmpty(v.Value))
					.Select(v => v.Value)
					.ToArray();
			}
			return value;
		}
	}

	/// <summary>
	/// Same flow as StringListEditor, for dictionaryItem arrays edited as KeyValueItem rows.
	/// </summary>
	public class KeyValueListEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if (edSvc != null)
			{
				var data = from v in value as dictionaryItem[] ?? new dictionaryItem[0]
						   select new KeyValueItem { Key = v.key, Value = v.value };

				var editor = new ObjectGridEditor<KeyValueItem>(data);
				edSvc.DropDownControl(editor);

				// A row is kept if either side has text: key "role" with an empty value survives,
				// but a row with both empty is removed.
				value = editor.Data
					.Where(v => !String.IsNullOrEmpty(v.Key) || !String.IsNullOrEmpty(v.Value))
					.Select(v => new dictionaryItem { key = v.Key, value = v.Value })
					.ToArray();
			}
			return value;
		}
	}

	/// <summary>
	/// Row type for the grid editors; ToString gives the text shown for a row.
	/// </summary>
	public class StringItem
	{
		public string Value { get; set; }
		public override string ToString() { return Value; }
	}

	/// <summary>
	/// Shows as "Key: Value", e.g. Key "role" and Value "editor" give "role: editor".
	/// </summary>
	public class KeyValueItem : StringItem
	{
		public string Key { get; set; }
		public override string ToString() { return Key + ": " + Value; }
	}

	#endregion

	#region TermRefEditors

	/// <summary>
	/// Opens TermConstraintBindingSelect for the two value-set properties. The dialog is preloaded
	/// with the node's current value set, term id and language. Afterwards the chosen term id and
	/// language are written back to NodeProperties, and QueryID becomes the property's value.
	/// </summary>
	public class TermBindingEditor : UITypeEditor 
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{	
			IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if (edSvc != null) {
				TermConstraintBindingSelect tcbSelect = new TermConstraintBindingSelect();

				switch (context.PropertyDescriptor.Name)
				{
					case "NameTerminologyValueSet":
						// context.Instance must be an npCustomTypeDescriptor whose
						// GetPropertyOwner(null) returns the NodeProperties being edited.
						tcbSelect.QueryID = ((NodeProperties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner(null)).NameTerminologyValueSet;
						tcbSelect.TermID = ((NodeProperties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner(null)).NameTerminologyID;
						tcbSelect.TermLanguage = ((NodeProperties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner(null)).NameTermLanguage;
						break;
					case "TerminologyValueSet":
						tcbSelect.QueryID = ((NodeProperties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner(null)).TerminologyValueSet;
						tcbSelect.TermID = ((NodeProperties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner(null)).TerminologyID;
						tcbSelect.TermLanguage = ((NodeProperties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner(null)).TermLanguage;
						break;
				}

				edSvc.ShowDialog(tcbSelect);

				// For any other property name the dialog opens without preloaded values, nothing
				// is written back, and QueryID is still returned.
				switch (context.PropertyDescriptor.Name)
				{
					case "NameTerminologyValueSet":
						((NodeProperties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner(null)).NameTerminologyID = tcbSelect.TermID;
						((NodeProperties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner(null)).NameTermLanguage = tcbSelect.TermLanguage;
						break;
					case "TerminologyValueSet":
						((NodeProperties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner(null)).TerminologyID = tcbSelect.TermID;
						((NodeProperties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner(null)).TermLanguage = tcbSelect.TermLanguage;
						break;
				}
				value = tcbSelect.QueryID;
			}
			return value;
		}
	}

	/// <summary>
	/// Builds display text for binding properties from NodeProperties rather than from the value
	/// passed in.
	/// </summary>
	class TerminologyValueSetConstraint : StringConverter
	{
		/// <summary>
		/// The first alternative matches "termid" or "termid/version" with no '?'. The second
		/// matches an optional term id and version followed by "?subset=" and the subset text. For
		/// "LOINC/v2?subset=a+b" the first fails at '?', and the second gives TermID "LOINC",
		/// Version "v2", Subset "a+b".
		/// </summary>
		Regex matchConstraintBindingSyntax = new Regex("\\A(?<TermID>[a-zA-Z0-9_-]+)/?(?<Version>[^?]*)\\z|" +
														"\\A(?<TermID>[a-zA-Z0-9_-]*)/?(?<Version>[^?]*)" +
														"\\?subset\\s*=\\s*(?<Subset>.+)\\z");			// (termidentifier/termversion)?subset=(identifiers)
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			// Any other conversion, or a non-string value, is left to StringConverter.
			if (destinationType == typeof(string) && (value is string))
			{
				string constraintBinding;
				string TermID;
				switch (context.PropertyDescriptor.Name)
				{
					case "NameTerminologyValueSet":
						constraintBinding = ((NodeProperties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner(null)).NameTerminologyValueSet;
						TermID = ((NodeProperties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner(null)).NameTerminologyID;
						break;
					case "TerminologyValueSet":
						constraintBinding = ((NodeProperties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner(null)).TerminologyValueSet;
						TermID = ((NodeProperties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner(null)).TerminologyID;
						break;
					// TerminologyValueSet must be non-null here, because Regex.Match throws on a
					// null input.
					case "TerminologyConstraintBinding":
						constraintBinding = ((NodeProperties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner(null)).TerminologyValueSet;
						TermID = ((NodeProperties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner(null)).TerminologyID;
						Match m = matchConstraintBindingSyntax.Match(constraintBinding);
						if (m.Success)
						{
							// Continuing the example, the parts are joined as "LOINC(v2) a b": an
							// empty version is left out and '+' in the subset becomes a space.
							string output = "";
							if (m.Groups["TermID"].Success)
								output=m.Groups["TermID"].ToString();
							if (m.Groups["Version"].Success && !string.IsNullOrEmpty(m.Groups["Version"].ToString()))
								output += "(" + m.Groups["Version"].ToString() + ")" ;
							if (m.Groups["Subset"].Success)
								output += " " + m.Groups["Subset"].ToString().Replace('+',' ');
							return output;
						}
						// A binding that matches neither alternative falls through to the plain
						// format below.
						break;
					default:
						// Properties other than these three are shown as an empty string.
						return string.Empty;
				}
				// For binding "LOINC/v2" and term id "T1" this gives "LOINC/v2 (T1)".
				return string.Format("{0} ({1})", constraintBinding, TermID);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
	#endregion
}

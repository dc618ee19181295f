using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate;
using OpenEhr.V1.Its.Xml.AM;
using System.CodeDom.Compiler;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TemplateTool.Properties;
using TalroTor.ComposEhr.WinControls;
using TalroTor.EhrGateApi;
using OpenEhrFactory = TalroTor.OpenEhrV1.OpenEhrFactory;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Terminology;
using WeifenLuo.WinFormsUI.Docking;

namespace TemplateTool.FormDesigner
{
	/// <summary>
	/// Document window of a data-entry form design (.ofd): the form's code in C# or Visual Basic,
	/// run as a form, saved as C# source.
	/// </summary>
	public class DockedFormdesigner : DockContent, ITemplateToolWindow
	{
		private const string formNamespace = "TemplateForms";
		private readonly Panel designSurface = new Panel();
		private string fileName = string.Empty;
		private string templateId = string.Empty;
		private readonly List<DataNode> dataNodes = new List<DataNode>();
		private readonly bool paged;

		public DockedFormdesigner()
		{
			designSurface.Dock = DockStyle.Fill;
			designSurface.AutoScroll = true;
			Controls.Add(designSurface);
		}

		/// <summary>
		/// A tabbed form design lays its controls out on tab pages, one for the composition's own
		/// data and one for each entry the template puts in its content.
		/// </summary>
		public DockedFormdesigner(bool paged)
			: this()
		{
			this.paged = paged;
		}

		/// <summary>
		/// The properties window that shows the chosen control's properties.
		/// </summary>
		public dockedTemplateNodeProperties NodeProperties { get; set; }

		/// <summary>
		/// One ELEMENT of the operational template: its path, label, RM type of its value and, for a
		/// quantity, the units and magnitude range its constraint allows.
		/// </summary>
		private class DataNode
		{
			public string Path;
			public string Label;
			public string RmType;
			public C_QUANTITY_ITEM[] Units;
			public string Page;
		}

		/// <summary>
		/// The 009 control and the reference model value type for each RM data type; any other type
		/// is shown by DV_Any.
		/// </summary>
		private static readonly Dictionary<string, string[]> controlTypes = new Dictionary<string, string[]>
		{
			{ "DV_QUANTITY", new[] { "DV_Quantity", "Quantity.DvQuantity" } },
			{ "DV_DURATION", new[] { "DV_Duration", "Quantity.DateTime.DvDuration" } },
			{ "DV_PROPORTION", new[] { "DV_Proportion", "Quantity.DvProportion" } },
			{ "DV_URI", new[] { "DV_Uri", "Uri.DvUri" } },
			{ "DV_EHR_URI", new[] { "DV_Uri", "Uri.DvUri" } },
			{ "DV_MULTIMEDIA", new[] { "DV_Multimedia", "Encapsulated.DvMultimedia" } },
			{ "DV_COUNT", new[] { "DV_Any", "Quantity.DvCount" } },
			{ "DV_ORDINAL", new[] { "DV_Any", "Quantity.DvOrdinal" } },
			{ "DV_DATE_TIME", new[] { "DV_Any", "Quantity.DateTime.DvDateTime" } },
			{ "DV_BOOLEAN", new[] { "DV_Any", "Basic.DvBoolean" } },
		};

		private string FormClassName
		{
			get
			{
				string name = fileName.Length == 0 ? "TemplateForm" : Path.GetFileNameWithoutExtension(fileName);
				return System.Text.RegularExpressions.Regex.Replace(name, "[^A-Za-z0-9_]", "_");
			}
		}

		/// <summary>
		/// Reads the data nodes of the template's operational template and lays out their controls.
		/// </summary>
		private void LoadTemplate(string templateId)
		{
			OPERATIONAL_TEMPLATE opt;
			using (MemoryStream stream = new MemoryStream())
			{
				using (XmlWriter writer = XmlWriter.Create(stream))
				{
					OperationalTemplateBuilder.BuildXml(WindowsManager.Repository, new TEMPLATE_ID { value = templateId }, writer);
				}
				stream.Position = 0;
				opt = OpenEhr.V1.Its.Xml.XmlSerializer.DeserializeOperationalTemplate(stream);
			}
			this.templateId = templateId;
			dataNodes.Clear();
			AddDataNodes(opt.definition, string.Empty, opt.definition, NameOf(opt.definition, opt.definition));
			LayOut();
		}

		private void AddDataNodes(C_COMPLEX_OBJECT node, string path, C_ARCHETYPE_ROOT archetype, string page)
		{
			if (node.attributes == null)
			{
				return;
			}
			foreach (C_ATTRIBUTE attribute in node.attributes)
			{
				if (attribute.children == null)
				{
					continue;
				}
				foreach (C_OBJECT child in attribute.children)
				{
					C_COMPLEX_OBJECT complex = child as C_COMPLEX_OBJECT;
					if (complex == null)
					{
						continue;
					}
					C_ARCHETYPE_ROOT root = child as C_ARCHETYPE_ROOT;
					string childPath = path + "/" + attribute.rm_attribute_name
						+ (root != null ? "[" + root.archetype_id.value + "]" : string.IsNullOrEmpty(child.node_id) ? string.Empty : "[" + child.node_id + "]");
					if (child.rm_type_name == "ELEMENT")
					{
						DataNode dataNode = DataNodeOf(complex, childPath, root ?? archetype);
						dataNode.Page = page;
						dataNodes.Add(dataNode);
					}
					else
					{
						AddDataNodes(complex, childPath, root ?? archetype,
							root != null && path.Length == 0 && attribute.rm_attribute_name == "content" ? NameOf(root, root) : page);
					}
				}
			}
		}

		private static DataNode DataNodeOf(C_COMPLEX_OBJECT element, string path, C_ARCHETYPE_ROOT archetype)
		{
			DataNode node = new DataNode { Path = path, Label = NameOf(element, archetype), RmType = "DV_TEXT" };
			foreach (C_ATTRIBUTE attribute in element.attributes ?? new C_ATTRIBUTE[0])
			{
				C_OBJECT first = attribute.children != null && attribute.children.Length > 0 ? attribute.children[0] : null;
				if (attribute.rm_attribute_name == "value" && first != null)
				{
					node.RmType = first.rm_type_name;
					C_DV_QUANTITY quantity = first as C_DV_QUANTITY;
					if (quantity != null)
					{
						node.Units = quantity.list;
					}
				}
			}
			return node;
		}

		/// <summary>
		/// A node's name: the one its template gives it, else its term's text in its archetype, else its node id.
		/// </summary>
		private static string NameOf(C_COMPLEX_OBJECT node, C_ARCHETYPE_ROOT archetype)
		{
			string name = FixedName(node);
			foreach (ARCHETYPE_TERM term in archetype.term_definitions ?? new ARCHETYPE_TERM[0])
			{
				if (term.code == node.node_id)
				{
					foreach (StringDictionaryItem item in term.items)
					{
						if (item.id == "text")
						{
							name = name ?? item.Value;
						}
					}
				}
			}
			return name ?? node.node_id;
		}

		/// <summary>
		/// The name a template gives a node: the one string its name's value is constrained to.
		/// </summary>
		private static string FixedName(C_COMPLEX_OBJECT element)
		{
			foreach (C_ATTRIBUTE attribute in element.attributes ?? new C_ATTRIBUTE[0])
			{
				C_COMPLEX_OBJECT name = attribute.rm_attribute_name == "name" && attribute.children != null && attribute.children.Length == 1
					? attribute.children[0] as C_COMPLEX_OBJECT : null;
				foreach (C_ATTRIBUTE value in name != null && name.attributes != null ? name.attributes : new C_ATTRIBUTE[0])
				{
					C_PRIMITIVE_OBJECT primitive = value.children != null && value.children.Length == 1 ? value.children[0] as C_PRIMITIVE_OBJECT : null;
					C_STRING text = primitive != null ? primitive.item as C_STRING : null;
					if (value.rm_attribute_name == "value" && text != null && text.list != null && text.list.Length == 1)
					{
						return text.list[0];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Shows the design: a label and the control's type for each data node.
		/// </summary>
		private void LayOut()
		{
			designSurface.Controls.Clear();
			TabControl pages = new TabControl { Dock = DockStyle.Fill };
			if (paged)
			{
				designSurface.Controls.Add(pages);
			}
			foreach (DataNode node in dataNodes)
			{
				if (paged && !pages.TabPages.ContainsKey(node.Page))
				{
					pages.TabPages.Add(node.Page, node.Page);
					pages.TabPages[node.Page].AutoScroll = true;
				}
				Control container = paged ? pages.TabPages[node.Page] : (Control)designSurface;
				int top = 8 + 14 * container.Controls.Count;
				container.Controls.Add(new Label { Text = node.Label, Left = 8, Top = top, Width = 200 });
				container.Controls.Add(new Label { Text = ControlType(node) + " (" + node.RmType + ")", Left = 216, Top = top, Width = 300 });
			}
		}

		private static string ControlType(DataNode node)
		{
			return controlTypes.ContainsKey(node.RmType) ? controlTypes[node.RmType][0] : "DV_Any";
		}

		private static string ValueType(DataNode node)
		{
			return "TalroTor.OpenEhrV1.DataTypes." + (controlTypes.ContainsKey(node.RmType) ? controlTypes[node.RmType][1] : "Text.DvText");
		}

		/// <summary>
		/// The form as a CodeDom class deriving from Form, in the namespace given: a label and a
		/// data-value control per data node, each bound through the form's EhrBindingSource.
		/// </summary>
		private CodeCompileUnit FormCode(string codeNamespace)
		{
			CodeTypeDeclaration form = new CodeTypeDeclaration(FormClassName);
			form.BaseTypes.Add(typeof(Form));
			CodeThisReferenceExpression me = new CodeThisReferenceExpression();
			CodeConstructor constructor = new CodeConstructor();
			constructor.Attributes = MemberAttributes.Public;
			constructor.Statements.Add(new CodeAssignStatement(new CodePropertyReferenceExpression(me, "Text"), new CodePrimitiveExpression(FormClassName)));
			constructor.Statements.Add(new CodeAssignStatement(new CodePropertyReferenceExpression(me, "AutoScroll"), new CodePrimitiveExpression(true)));

			const string bindingSourceType = "TalroTor.ComposEhr.WinControls.EhrBindingSource";
			form.Members.Add(new CodeMemberField(bindingSourceType, "ehrBindingSource") { Attributes = MemberAttributes.Public });
			CodeFieldReferenceExpression bindingSource = new CodeFieldReferenceExpression(me, "ehrBindingSource");
			constructor.Statements.Add(new CodeAssignStatement(bindingSource, new CodeObjectCreateExpression(bindingSourceType)));
			CodePropertyReferenceExpression ehrBindings = new CodePropertyReferenceExpression(bindingSource, "EhrBindings");

			CodeFieldReferenceExpression tabs = new CodeFieldReferenceExpression(me, "pages");
			CodePropertyReferenceExpression tabPages = new CodePropertyReferenceExpression(tabs, "TabPages");
			if (paged)
			{
				form.Members.Add(new CodeMemberField(typeof(TabControl), "pages") { Attributes = MemberAttributes.Public });
				constructor.Statements.Add(new CodeAssignStatement(tabs, new CodeObjectCreateExpression(typeof(TabControl))));
				constructor.Statements.Add(new CodeAssignStatement(new CodePropertyReferenceExpression(tabs, "Dock"),
					new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(typeof(DockStyle)), "Fill")));
				constructor.Statements.Add(new CodeMethodInvokeExpression(new CodePropertyReferenceExpression(me, "Controls"), "Add", tabs));
			}
			Dictionary<string, int> pageTops = new Dictionary<string, int>();
			int top = 8;
			int height = 8;
			for (int i = 0; i < dataNodes.Count; i++)
			{
				DataNode node = dataNodes[i];
				CodeExpression container = me;
				if (paged)
				{
					CodePrimitiveExpression page = new CodePrimitiveExpression(node.Page);
					container = new CodeIndexerExpression(tabPages, page);
					if (!pageTops.ContainsKey(node.Page))
					{
						constructor.Statements.Add(new CodeMethodInvokeExpression(tabPages, "Add", page, page));
						constructor.Statements.Add(new CodeAssignStatement(new CodePropertyReferenceExpression(container, "AutoScroll"), new CodePrimitiveExpression(true)));
						pageTops[node.Page] = 8;
					}
					top = pageTops[node.Page];
				}
				CodePropertyReferenceExpression controls = new CodePropertyReferenceExpression(container, "Controls");
				string name = "element" + i;
				form.Members.Add(new CodeMemberField("TalroTor.ComposEhr.WinControls." + ControlType(node), name) { Attributes = MemberAttributes.Public });
				CodeFieldReferenceExpression control = new CodeFieldReferenceExpression(me, name);
				constructor.Statements.Add(new CodeAssignStatement(control, new CodeObjectCreateExpression("TalroTor.ComposEhr.WinControls." + ControlType(node))));
				constructor.Statements.Add(new CodeAssignStatement(new CodePropertyReferenceExpression(control, "ElementPath"), new CodePrimitiveExpression(node.Path)));
				constructor.Statements.Add(new CodeAssignStatement(new CodePropertyReferenceExpression(control, "ElementName"), new CodePrimitiveExpression(node.Label)));
				constructor.Statements.Add(new CodeAssignStatement(new CodePropertyReferenceExpression(control, "Location"),
					new CodeObjectCreateExpression(typeof(System.Drawing.Point), new CodePrimitiveExpression(216), new CodePrimitiveExpression(top))));
				if (node.Units != null)
				{
					CodeExpression[] units = new CodeExpression[node.Units.Length];
					for (int u = 0; u < units.Length; u++)
					{
						units[u] = new CodePrimitiveExpression(node.Units[u].units);
					}
					constructor.Statements.Add(new CodeAssignStatement(new CodePropertyReferenceExpression(control, "Units"),
						new CodeObjectCreateExpression(typeof(System.Collections.ArrayList), new CodeArrayCreateExpression(typeof(object), units))));
					IntervalOfReal magnitude = node.Units.Length > 0 ? node.Units[0].magnitude : null;
					if (magnitude != null && magnitude.upperSpecified)
					{
						constructor.Statements.Add(new CodeAssignStatement(new CodePropertyReferenceExpression(control, "QuantityMaximum"),
							new CodePrimitiveExpression(Convert.ToDecimal(magnitude.upper))));
					}
					if (magnitude != null && magnitude.lowerSpecified)
					{
						constructor.Statements.Add(new CodeAssignStatement(new CodePropertyReferenceExpression(control, "QuantityMinimum"),
							new CodePrimitiveExpression(Convert.ToDecimal(magnitude.lower))));
					}
				}
				constructor.Statements.Add(new CodeMethodInvokeExpression(ehrBindings, "Add", new CodePrimitiveExpression(name),
					new CodePrimitiveExpression(node.Path), new CodeTypeOfExpression(ValueType(node))));
				constructor.Statements.Add(new CodeMethodInvokeExpression(new CodePropertyReferenceExpression(control, "DataBindings"), "Add",
					new CodePrimitiveExpression("BindingValue"), bindingSource, new CodePrimitiveExpression(name)));
				constructor.Statements.Add(new CodeMethodInvokeExpression(controls, "Add",
					new CodeObjectCreateExpression(typeof(Label), new CodeExpression[0])));
				CodeExpression label = new CodeIndexerExpression(controls,
					new CodeBinaryOperatorExpression(new CodePropertyReferenceExpression(controls, "Count"),
						CodeBinaryOperatorType.Subtract, new CodePrimitiveExpression(1)));
				constructor.Statements.Add(new CodeAssignStatement(new CodePropertyReferenceExpression(label, "Text"), new CodePrimitiveExpression(node.Label)));
				constructor.Statements.Add(new CodeAssignStatement(new CodePropertyReferenceExpression(label, "Bounds"),
					new CodeObjectCreateExpression(typeof(System.Drawing.Rectangle), new CodePrimitiveExpression(8), new CodePrimitiveExpression(top),
						new CodePrimitiveExpression(200), new CodePrimitiveExpression(24))));
				constructor.Statements.Add(new CodeMethodInvokeExpression(controls, "Add", control));
				top += 32;
				pageTops[node.Page ?? string.Empty] = top;
				height = Math.Max(height, top);
			}
			constructor.Statements.Add(new CodeAssignStatement(new CodePropertyReferenceExpression(me, "ClientSize"),
				new CodeObjectCreateExpression(typeof(System.Drawing.Size), new CodePrimitiveExpression(560), new CodePrimitiveExpression(Math.Min(height + (paged ? 36 : 8), 700)))));
			form.Members.Add(constructor);
			CodeNamespace space = new CodeNamespace(codeNamespace);
			space.Types.Add(form);
			CodeCompileUnit unit = new CodeCompileUnit();
			unit.Namespaces.Add(space);
			unit.ReferencedAssemblies.AddRange(References());
			return unit;
		}

		private static string[] References()
		{
			return new string[] { "System.dll", "System.Drawing.dll", "System.Windows.Forms.dll", typeof(DockedFormdesigner).Assembly.Location };
		}

		private static CodeDomProvider Provider(CodeLanguage language)
		{
			return CodeDomProvider.CreateProvider(language == CodeLanguage.CSharp ? "CSharp" : "VisualBasic");
		}

		public string GetCode(CodeLanguage language)
		{
			using (StringWriter writer = new StringWriter())
			{
				Provider(language).GenerateCodeFromCompileUnit(FormCode(formNamespace), writer, new CodeGeneratorOptions());
				return writer.ToString();
			}
		}

		/// <summary>
		/// The design as XML: the form's class and the template it is laid out for.
		/// </summary>
		public string GetXmlAsString()
		{
			return new XElement("formDesign",
				new XAttribute("name", FormClassName),
				new XAttribute("template", templateId)).ToString();
		}

		/// <summary>
		/// Compiles the form's C# code in memory and shows it. With the EHR gate in use (the EHR
		/// session window is logged in) the form's bindings read and write a new composition of the
		/// template, committed when the form is saved.
		/// </summary>
		public void Run()
		{
			CompilerParameters parameters = new CompilerParameters(References());
			parameters.GenerateInMemory = true;
			CompilerResults results = Provider(CodeLanguage.CSharp).CompileAssemblyFromDom(parameters, FormCode(formNamespace));
			if (results.Errors.HasErrors)
			{
				MessageBox.Show(results.Errors[0].ToString(), InternationalisationText.Error);
				return;
			}
			Form form = (Form)results.CompiledAssembly.CreateInstance(formNamespace + "." + FormClassName);
			if (Settings.Default.useEhrGate)
			{
				ConnectToEhrGate(form);
			}
			form.Show(this);
		}

		/// <summary>
		/// Binds the run form to a new composition of the template in the EHR session's current EHR
		/// and gives it a Save button that commits the composition, composed by the logged-in user at
		/// the time it is saved (its events too), and selects it in the session window. A composition of
		/// the template selected in the session window is shown while the form is open, to be edited as
		/// its next version, which Save then commits instead; the logged-in user commits. One of another
		/// template selected leaves the form on the composition it shows. The form closes with the
		/// session; closed uncommitted, it rolls its contribution back.
		/// </summary>
		private void ConnectToEhrGate(Form form)
		{
			EhrGate ehrGate = new EhrGate(EhrGateConfigurationPresenter.SessionTicket);
			ehrGate.CreateContribution();
			ICompositionBuilder composition = ehrGate.CreateComposition(templateId);
			ICompositionBuilder edited = null;
			EhrBindingSource bindingSource = (EhrBindingSource)form.GetType().GetField("ehrBindingSource").GetValue(form);
			bindingSource.DataSource = ehrGate.ContextCompositions;
			bindingSource.MoveLast();
			CompositionChangedEventHandler showComposition = delegate(HierObjectId ownerId)
			{
				if (ownerId != null && EhrGateConfigurationPresenter.CurrentTemplateId() == templateId && ehrGate.ContextCompositions.Contains(ownerId))
				{
					if (!(ehrGate.ContextCompositions[ownerId.Value] is ICompositionBuilder))
					{
						if (edited != null)
						{
							ehrGate.RevertComposition(edited.Version.OwnerId);
						}
						edited = ehrGate.ModifyComposition(EhrGateConfigurationPresenter.CurrentVersionOwnerId().Value, EhrGateConfigurationPresenter.CurrentTemplateId());
					}
					bindingSource.Position = ehrGate.ContextCompositions.Find(ownerId);
				}
				else
				{
					// loading another template's composition rebuilds the session's compositions, so
					// the form goes back to its own
					bindingSource.Position = ehrGate.ContextCompositions.Find((edited ?? composition).Version.OwnerId);
				}
			};
			SessionClosedEventHandler closeForm = delegate { form.Close(); };
			EhrGateConfigurationPresenter.CompositionChanged += showComposition;
			EhrGateConfigurationPresenter.SessionClosed += closeForm;
			form.FormClosed += delegate
			{
				EhrGateConfigurationPresenter.CompositionChanged -= showComposition;
				EhrGateConfigurationPresenter.SessionClosed -= closeForm;
				// a form closed without committing rolls its contribution back, unless the session is closed
				if (EhrGate.IsValidSession(ehrGate.SessionTicket) && ehrGate.HasContribution)
				{
					ehrGate.RollbackContribution();
				}
			};
			Button save = new Button { Text = string.Format(InternationalisationText.Save, string.Empty).Trim(), Dock = DockStyle.Bottom };
			save.Click += delegate
			{
				form.ValidateChildren();
				if (edited == null)
				{
					composition.SetComposition(composition.Name.Value, EhrGateConfigurationPresenter.CurrentUserName);
					DvDateTime saved = new DvDateTime(DateTime.Now);
					composition.SetContext(saved);
					foreach (DataNode node in dataNodes)
					{
						Match events = Regex.Match(node.Path, @"^(.*)/events\[[^\]]*\]");
						if (events.Success && composition.PathExists(events.Value))
						{
							composition.SetAttribute(events.Value + "/time", saved);
							composition.SetAttribute(events.Groups[1].Value + "/origin", saved);
						}
					}
				}
				else if (composition.Version != null)
				{
					ehrGate.RevertComposition(composition.Version.OwnerId);
					bindingSource.Position = ehrGate.ContextCompositions.Find(edited.Version.OwnerId);
				}
				ehrGate.CommitContribution(new PartyIdentified(EhrGateConfigurationPresenter.CurrentUserName), FormClassName, OpenEhrFactory.Instance.DvCodedText(edited == null ? AuditChangeType.Creation : AuditChangeType.Modification));
				form.Close();
				EhrGateConfigurationPresenter.GotoNewComposition((edited ?? composition).Version.OwnerId);
			};
			form.Controls.Add(save);
			form.Height += save.Height;
		}

		public void SaveCSharpCode(string file, string codeNamespace)
		{
			using (StreamWriter writer = new StreamWriter(file))
			{
				Provider(CodeLanguage.CSharp).GenerateCodeFromCompileUnit(FormCode(codeNamespace), writer, new CodeGeneratorOptions());
			}
		}

		#region ITemplateToolWindow

		public event ErrorsToDisplay DisplayErrors;
		public event WindowEdited IsDirtyChanged;

		public dockedFormType WindowType
		{
			get { return dockedFormType.FormDesign; }
		}

		public WindowsManager WindowsManager { get; set; }

		/// <summary>
		/// A design laid out from a template is dirty until it is saved as a form design file.
		/// </summary>
		public bool IsDirty
		{
			get { return templateId.Length > 0 && Path.GetExtension(fileName) != ".ofd"; }
		}

		public bool IsNew
		{
			get { return fileName.Length == 0; }
		}

		public bool SingleInstanceOnly
		{
			get { return false; }
		}

		public string FileName
		{
			get { return fileName; }
		}

		public bool SaveFile()
		{
			if (Path.GetExtension(fileName) != ".ofd")
			{
				return SaveFileAs();
			}
			File.WriteAllText(fileName, GetXmlAsString());
			return true;
		}

		public bool SaveFile(bool requestPermission)
		{
			if (requestPermission && MessageBox.Show(string.Format(InternationalisationText.SaveChangesTo, fileName), InternationalisationText.OceanTemplateDesigner,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return false;
			}
			return SaveFile();
		}

		public bool SaveFileAs()
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = InternationalisationText.FormDesignFileFilter;
				dialog.InitialDirectory = Settings.Default.FormDesignPath;
				dialog.FileName = FormClassName + ".ofd";
				if (dialog.ShowDialog() != DialogResult.OK)
				{
					return false;
				}
				fileName = dialog.FileName;
			}
			File.WriteAllText(fileName, GetXmlAsString());
			TabText = string.Format("[{0}]", Path.GetFileName(fileName));
			if (IsDirtyChanged != null)
			{
				IsDirtyChanged(this, new IsDirtyEventArgs(false));
			}
			return true;
		}

		/// <summary>
		/// Opens a form design, or lays out a new one for a template.
		/// </summary>
		public bool OpenFile()
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = InternationalisationText.FormDesignFileFilter + "|" + InternationalisationText.TemplateFileFilter;
				dialog.InitialDirectory = Settings.Default.FormDesignPath;
				return dialog.ShowDialog() == DialogResult.OK && OpenFile(dialog.FileName);
			}
		}

		/// <summary>
		/// A form design (.ofd) names its template; a template file (.oet) gives its own id.
		/// </summary>
		public bool OpenFile(string fileName)
		{
			try
			{
				XElement file = XElement.Load(fileName);
				if (file.Name.LocalName == "formDesign")
				{
					LoadTemplate((string)file.Attribute("template"));
				}
				else
				{
					LoadTemplate((string)file.Element(file.Name.Namespace + "id"));
				}
			}
			catch (Exception err)
			{
				MessageBox.Show(string.Format(InternationalisationText.ErrorLoading, fileName, err.Message),
					InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			this.fileName = fileName;
			TabText = string.Format("[{0}]", Path.GetFileName(fileName));
			return true;
		}

		public void ShowDefault(DockPanel dockPanelTemplateTool)
		{
			Show(dockPanelTemplateTool, DockState.Document);
		}

		#endregion
	}
}

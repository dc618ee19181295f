using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.IO;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace TemplateTool.FormDesigner
{
	/// <summary>
	/// Document window of a data-entry form design (.ofd): the form's code in C# or Visual Basic,
	/// run as a form, saved as C# source.
	/// </summary>
	public class DockedFormdesigner : DockContent, ITemplateToolWindow
	{
		private readonly Panel designSurface = new Panel();
		private string fileName = string.Empty;

		public DockedFormdesigner()
		{
			designSurface.Dock = DockStyle.Fill;
			Controls.Add(designSurface);
		}

		/// <summary>
		/// The properties window that shows the chosen control's properties.
		/// </summary>
		public dockedTemplateNodeProperties NodeProperties { get; set; }

		private string FormClassName
		{
			get { return fileName.Length == 0 ? "TemplateForm" : Path.GetFileNameWithoutExtension(fileName).Replace(' ', '_'); }
		}

		/// <summary>
		/// The form as a CodeDom class deriving from Form, in the namespace given.
		/// </summary>
		private CodeCompileUnit FormCode(string codeNamespace)
		{
			CodeTypeDeclaration form = new CodeTypeDeclaration(FormClassName);
			form.BaseTypes.Add(typeof(Form));
			CodeConstructor constructor = new CodeConstructor();
			constructor.Attributes = MemberAttributes.Public;
			constructor.Statements.Add(new CodeAssignStatement(
				new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Text"),
				new CodePrimitiveExpression(FormClassName)));
			form.Members.Add(constructor);
			CodeNamespace space = new CodeNamespace(codeNamespace);
			space.Types.Add(form);
			CodeCompileUnit unit = new CodeCompileUnit();
			unit.Namespaces.Add(space);
			unit.ReferencedAssemblies.Add("System.dll");
			unit.ReferencedAssemblies.Add("System.Windows.Forms.dll");
			return unit;
		}

		private static CodeDomProvider Provider(CodeLanguage language)
		{
			return CodeDomProvider.CreateProvider(language == CodeLanguage.CSharp ? "CSharp" : "VisualBasic");
		}

		public string GetCode(CodeLanguage language)
		{
			using (StringWriter writer = new StringWriter())
			{
				Provider(language).GenerateCodeFromCompileUnit(FormCode("TemplateForms"), writer, new CodeGeneratorOptions());
				return writer.ToString();
			}
		}

		/// <summary>
		/// The design as XML: the form's class and file.
		/// </summary>
		public string GetXmlAsString()
		{
			return new System.Xml.Linq.XElement("formDesign",
				new System.Xml.Linq.XAttribute("name", FormClassName),
				new System.Xml.Linq.XAttribute("file", fileName)).ToString();
		}

		/// <summary>
		/// Compiles the form's C# code in memory and shows the form.
		/// </summary>
		public void Run()
		{
			CodeCompileUnit unit = FormCode("TemplateForms");
			CompilerParameters parameters = new CompilerParameters(new string[] { "System.dll", "System.Windows.Forms.dll" });
			parameters.GenerateInMemory = true;
			CompilerResults results = Provider(CodeLanguage.CSharp).CompileAssemblyFromDom(parameters, unit);
			if (results.Errors.HasErrors)
			{
				MessageBox.Show(results.Errors[0].ToString(), InternationalisationText.Error);
				return;
			}
			Form form = (Form)results.CompiledAssembly.CreateInstance("TemplateForms." + FormClassName);
			form.Show(this);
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
		/// The design has no edits of its own yet: it is never dirty and is not saved.
		/// </summary>
		public bool IsDirty
		{
			get { return false; }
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
			return false;
		}

		public bool SaveFile(bool requestPermission)
		{
			return false;
		}

		public bool SaveFileAs()
		{
			return false;
		}

		public bool OpenFile()
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = InternationalisationText.FormDesignFileFilter;
				return dialog.ShowDialog() == DialogResult.OK && OpenFile(dialog.FileName);
			}
		}

		public bool OpenFile(string fileName)
		{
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

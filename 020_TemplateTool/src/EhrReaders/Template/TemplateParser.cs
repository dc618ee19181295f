/*
 * Holds one template in memory and moves it between XML and TEMPLATE objects through a single
 * static XmlSerializer. OpenFile and ReadXml both go through Read, which clears the template
 * first, so a failure leaves none. The write methods go through Write, which keeps the template
 * and sets WriteFileError instead. Status is cleared by each successful read or write and holds
 * the latest failure message.
 */
namespace EhrReaders.Template
{

	using System;
	using System.IO;
	using System.Text;
	using System.Xml;
	using System.Xml.Serialization;

	/// <summary>
	/// Reads a template (.oet) into a <see cref="TEMPLATE"/> and writes it back. A failed read
	/// leaves no template and a failed write sets <see cref="WriteFileError"/>; in both cases
	/// <see cref="Status"/> tells what went wrong.
	/// </summary>
	public class TemplateParser
	{
		/// <summary>
		/// Built once per process and shared by every parser instance.
		/// </summary>
		private static readonly XmlSerializer serializer = new XmlSerializer(typeof(TEMPLATE));

		private TEMPLATE template;

		private string fileName;

		private string status = "";

		private bool writeFileError;

		public TEMPLATE Template {
			get {
				return this.template;
			}
			set {
				this.template = value;
			}
		}

		public string FileName {
			get {
				return this.fileName;
			}
			set {
				this.fileName = value;
			}
		}

		public bool WriteFileError {
			get {
				return this.writeFileError;
			}
		}

		public bool TemplateAvailable()
		{
			return this.template != null;
		}

		public string Status()
		{
			return this.status;
		}

		public void OpenFile(string aFileName)
		{
			// Set before opening, so after a failed open FileName still names that file and
			// SaveFile would target it.
			this.fileName = aFileName;
			try
			{
				using (FileStream stream = File.OpenRead(aFileName))
				{
					// True lets the reader detect the encoding from a byte order mark. IO errors
					// raised while deserializing also reach the catches below.
					Read(new StreamReader(stream, true));
				}
			}
			catch (IOException ex)
			{
				// Only IO and access errors are caught. Argument errors such as an empty path
				// propagate before Read runs, leaving the previous template untouched.
				Failed(string.Format("Unable to open template file '{0}': {1}", aFileName, ex.Message));
			}
			catch (UnauthorizedAccessException ex)
			{
				Failed(string.Format("Unable to open template file '{0}': {1}", aFileName, ex.Message));
			}
		}

		public void ReadXml(string xml)
		{
			// A null string throws from StringReader before the old template is cleared.
			Read(new StringReader(xml));
		}

		public void SaveFile()
		{
			// Needs FileName set by OpenFile, the property, or an earlier successful write.
			WriteFile(this.fileName);
		}

		public void SaveFormattedFile()
		{
			WriteFormattedFile(this.fileName);
		}

		public void WriteFile(string aFileName)
		{
			Write(aFileName, false);
		}

		public void WriteFormattedFile(string aFileName)
		{
			Write(aFileName, true);
		}

		/// <summary>
		/// The template as indented XML text.
		/// </summary>
		public string Serialise()
		{
			// Because the text goes into a string, the XML declaration names UTF-16. Exceptions
			// here are not caught and leave Status unchanged.
			StringBuilder xml = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			using (XmlWriter writer = XmlWriter.Create(xml, settings))
			{
				serializer.Serialize(writer, this.template);
			}
			return xml.ToString();
		}

		private void Read(TextReader reader)
		{
			// Cleared first so that a failed deserialization leaves no template behind.
			this.template = null;
			try
			{
				this.template = (TEMPLATE)serializer.Deserialize(reader);
				this.status = "";
			}
			catch (InvalidOperationException ex)
			{
				// The serializer wraps the XML error; its inner exception names the line.
				Failed(string.Format("Unable to read template: {0}", ex.InnerException != null ? ex.InnerException.Message : ex.Message));
			}
		}

		private void Write(string aFileName, bool indent)
		{
			// Reset so the flag reflects only this call.
			this.writeFileError = false;
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = indent;
			// UTF-8 without a byte order mark.
			settings.Encoding = new UTF8Encoding(false);
			try
			{
				using (XmlWriter writer = XmlWriter.Create(aFileName, settings))
				{
					serializer.Serialize(writer, this.template);
				}
				// Updated only after success, so a failed write to a new path keeps SaveFile aimed
				// at the old one.
				this.fileName = aFileName;
				this.status = "";
			}
			catch (IOException ex)
			{
				WriteFailed(aFileName, ex);
			}
			catch (UnauthorizedAccessException ex)
			{
				WriteFailed(aFileName, ex);
			}
			catch (InvalidOperationException ex)
			{
				WriteFailed(aFileName, ex);
			}
		}

		private void WriteFailed(string aFileName, Exception ex)
		{
			// The template is kept, so the caller can retry, for example with another path.
			this.writeFileError = true;
			this.status = string.Format("Unable to write template file '{0}': {1}", aFileName, ex.Message);
		}

		private void Failed(string message)
		{
			this.template = null;
			this.status = message;
		}
	}
}

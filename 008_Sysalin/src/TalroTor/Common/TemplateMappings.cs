using System;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Reflection;
using System.Text;
using DesignByContract;

namespace TalroTor.Common
{
  /// <remarks/>
  [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [SerializableAttribute]
  [DebuggerStepThroughAttribute]
  [DesignerCategoryAttribute("code")]
  [XmlTypeAttribute(AnonymousType=true)]
  [XmlRootAttribute(Namespace="",IsNullable=false)]
  public class templateMappings {
    
    private static readonly XmlSerializer templateMappingsSerializer = new XmlSerializer(typeof(templateMappings));
    private static string tmSchemaString = null;
    private static object tmSchemaLock = new object();
    private static XmlSerializer xmlSchemaSerializer;
    private static object xmlSchemaSerializerLock = new object();

    private templateMappingsMap[] mapField;
    private string template_mappings_idField;
    private string template_idField;

    public static XmlSerializer XmlSerializer
    {
      get { return templateMappingsSerializer; }
    }

    public static XmlSchema TemplateMappingSchema 
    { 
      get
      {
        if (tmSchemaString == null)
        {
          lock (tmSchemaLock)
          {
            if (tmSchemaString == null) // double-checking for multithreading
            {
              XmlSchema schema = GetTemplateMappingSchema();
              var sb = new StringBuilder();
              var xmlWriter = XmlWriter.Create(sb);
              try
              {
                schema.Write(xmlWriter);
              }
              finally
              {
                if (xmlWriter != null) xmlWriter.Dispose();
              }
              tmSchemaString = sb.ToString();
              return schema;
            }
          }
        }

        Check.Require(!String.IsNullOrEmpty(tmSchemaString), "versionSchemaString must not be null");
        XmlSchema tmSchema;
        var sourceReader = new StringReader(tmSchemaString);
        try
        {
          tmSchema = (XmlSchema)XmlSchemaSerializer.Deserialize(sourceReader);
        }
        finally
        {
          if (sourceReader != null) sourceReader.Dispose();
        }
        return tmSchema;
      }
    }

    /// <summary>
    /// Gets the TemplateMapping schema by looking in the linked TemplateTableViewMap.xsd.
    /// </summary>
    /// <remarks>
    /// Use this when passing the schema to a validating XmlReaderSettings:
    /// XmlReaderSettings settings = new XmlReaderSettings();
    /// settings.Schemas.Add(TemplateMapping.GetTemplateMappingSchema());
    /// settings.ValidationType = ValidationType.Schema;
    /// </remarks>
    /// <returns>XmlSchema from TemplateTableViewMap.xsd</returns>
    private static XmlSchema GetTemplateMappingSchema()
    {
      const string schemaId = "TalroTor.Common.TemplateMappings.TemplateTableViewMap.xsd";
      Assembly assembly = Assembly.GetExecutingAssembly();
      // Read the schema resource embedded in the assembly.
      XmlSchema returnSchema = null;
      using (Stream xmlSchemaStream = assembly.GetManifestResourceStream(schemaId))
      {
        if (xmlSchemaStream == null)
        {
          throw new ArgumentException("schemaId", "Schema resource TemplateTableViewMap.xsd not found in manifest");
        }
        returnSchema = DeserializeXmlSchema(xmlSchemaStream);
      }
      return returnSchema;
    }

    public static XmlSchema DeserializeXmlSchema(Stream stream)
    {
      var templateMappingsSchema = ((XmlSchema)(XmlSchemaSerializer.Deserialize(new XmlTextReader(stream) { XmlResolver = null })));
      return templateMappingsSchema;
    }

    /// <summary>
    /// Gets the XmlSchema serializer. (lazy load)
    /// </summary>
    /// <value>The XmlSchema serializer.</value>
    private static XmlSerializer XmlSchemaSerializer
    {
      get
      {
        if (xmlSchemaSerializer == null)
        {
          lock (xmlSchemaSerializerLock)
          {
            if (xmlSchemaSerializer == null)
            {
              xmlSchemaSerializer = new XmlSerializer(typeof(XmlSchema));
            }
          }
        }
        return xmlSchemaSerializer;
      }
    }

    /// <remarks/>
    [XmlElementAttribute("map", Form=XmlSchemaForm.Unqualified)]
    public templateMappingsMap[] map {
      get {
        return mapField;
      }
      set {
        mapField = value;
      }
    }

    /// <remarks/>
    [XmlAttributeAttribute]
    public string template_mappings_id {
      get {
        return template_mappings_idField;
      }
      set {
        template_mappings_idField = value;
      }
    }

    /// <remarks/>
    [XmlAttributeAttribute]
    public string template_id {
      get {
        return template_idField;
      }
      set {
        template_idField = value;
      }
    }
  }

  /// <remarks/>
  [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [SerializableAttribute]
  [DebuggerStepThroughAttribute]
  [DesignerCategoryAttribute("code")]
  [XmlTypeAttribute(AnonymousType=true)]
  public class templateMappingsMap {
    
    private string aliasField;

    private string nameField;

    private string template_pathField;

    private string dataTypeField;

    private string dataLengthField;

    private bool dataUnicodeField;

    private bool dataFixedLengthField;
    
    public templateMappingsMap() {
      this.dataTypeField = "string";
      this.dataLengthField = "8000";
      this.dataUnicodeField = true;
      this.dataFixedLengthField = false;
    }
    
    /// <remarks/>
    [XmlAttributeAttribute]
    public string alias {
      get {
        return this.aliasField;
      }
      set {
        this.aliasField = value;
      }
    }
    
    /// <remarks/>
    [XmlAttributeAttribute]
    public string name {
      get {
        return this.nameField;
      }
      set {
        this.nameField = value;
      }
    }
    
    /// <remarks/>
    [XmlAttributeAttribute]
    public string template_path {
      get {
        return this.template_pathField;
      }
      set {
        this.template_pathField = value;
      }
    }
    
    /// <remarks/>
    [XmlAttributeAttribute]
    [DefaultValueAttribute("string")]
    public string dataType {
      get {
        return this.dataTypeField;
      }
      set {
        this.dataTypeField = value;
      }
    }
    
    /// <remarks/>
    [XmlAttributeAttribute]
    [DefaultValueAttribute("8000")]
    public string dataLength {
      get {
        return this.dataLengthField;
      }
      set {
        this.dataLengthField = value;
      }
    }
    
    /// <remarks/>
    [XmlAttributeAttribute]
    [DefaultValueAttribute(true)]
    public bool dataUnicode {
      get {
        return this.dataUnicodeField;
      }
      set {
        this.dataUnicodeField = value;
      }
    }
    
    /// <remarks/>
    [XmlAttributeAttribute]
    [DefaultValueAttribute(false)]
    public bool dataFixedLength {
      get {
        return this.dataFixedLengthField;
      }
      set {
        this.dataFixedLengthField = value;
      }
    }
  }
}

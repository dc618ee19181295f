using System;
using System.Windows.Forms;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using DesignByContract;
using TalroTor.Common;


namespace TalroTor.ComposEhr.WinControls
{
  #region TeamplateFormsData

  /// <summary>
  /// Represents the configuration for user control forms.
  /// </summary>
  [AssemblerAttribute(typeof(TypeInstantiationAssembler<UserControl, TeamplateFormsData>))]
  public class TeamplateFormsData : NameTypeConfigurationElement
  {
    #region Constants

    private const string templateIdProperty = "templateId";

    #endregion

    #region Constructors

    /// <summary>
    /// The parameterless form is needed by the configuration loader; the name and type are replaced
    /// by the loaded values.
    /// </summary>
    public TeamplateFormsData()
        : base("TemplateForm", typeof(UserControl))
    {
    }

    public TeamplateFormsData(string name, Type type)
        : base(name, type)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Each configured form must name the template it fills in.
    /// </summary>
    [ConfigurationProperty(templateIdProperty, IsRequired = true)]
    public string TemplateId
    {
      get
      {
        return ((string)base[templateIdProperty]);
      }
      set
      {
        base[templateIdProperty] = value;
      }
    }
    #endregion
  }

    #endregion

  #region TemplateFormsCustomFactory

  public class TemplateFormsCustomFactory : AssemblerBasedCustomFactory<UserControl, TeamplateFormsData>
  {
    /// <summary>
    /// Looks up a form by name within the forms collection of templateFormsConfiguration.
    /// </summary>
    protected override TeamplateFormsData GetConfiguration(string name, IConfigurationSource configurationSource)
    {
      TemplateFormsSettings settings = (TemplateFormsSettings)configurationSource.GetSection(TemplateFormsSettings.SectionName);
      return settings.Forms.Get(name);
    }
  }

  #endregion

  #region DefaultTemplateFormRetriever

  /// <summary>
  /// A configuration name mapper that allows applications to specify a default template form.
  /// </summary>
  public class DefaultTemplateFormRetriever : IConfigurationNameMapper
  {


    #region IConfigurationNameMapper Members

    /// <overloads>
    /// Verifies the case of the name used and maps that name to the configuration object.
    /// </overloads>
    /// <summary>
    /// Verifies the case of the provided name and maps the name to the configuration object.
    /// </summary>
    /// <param name="name">The provided name to check.</param>
    /// <param name="configSource">The configuration source in which to look for the object.</param>
    /// <returns>The mapped name.</returns>
    public string MapName(string name, IConfigurationSource configSource)
    {

      // An explicit name is used as given; only a null name falls back to the configured default.
      if (name != null)
        return name;

      TemplateFormsSettings settings = (TemplateFormsSettings)configSource.GetSection(TemplateFormsSettings.SectionName);
      if (settings == null)
        throw new ApplicationException(TemplateFormsSettings.SectionName + " section not specified");
      

      // An empty default counts as missing, so creating the default form fails here rather than
      // looking up a blank name.
      if (string.IsNullOrEmpty(settings.DefaultForm))
          throw new ApplicationException("defaultForm not specified");

      return settings.DefaultForm;
      
    }
    #endregion

    }

  #endregion

}

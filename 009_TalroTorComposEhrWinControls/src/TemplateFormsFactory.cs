/*
 * Creates configured UserControl forms by name through an Enterprise Library instance factory, and
 * sets each control's Name to the form name it was created under. CreateDefault names its control
 * after the DefaultForm setting of the templateFormsConfiguration section.
 * TemplateFormsInstanceFactory adds a way to read that settings section from its configuration
 * source.
 */
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using TalroTor.Common;
using DesignByContract;


namespace TalroTor.ComposEhr.WinControls
{
  /// <summary>
  /// Static factory for create UserControl object
  /// </summary>
  public static class TemplateFormsFactory
  {
    #region Static Methods

    /// <summary>
    /// One factory instance is shared by every static call.
    /// </summary>
    static TemplateFormsInstanceFactory factory = new TemplateFormsInstanceFactory();

    /// <summary>
    /// Creates a UserControl object based on its configured
    /// type in the configuration.
    /// </summary>
    public static UserControl Create(string formName)
    {
      UserControl userControl = factory.Create(formName);
      userControl.Name = formName;
      return userControl;
    }

    public static UserControl CreateDefault()
    {
      UserControl userControl = factory.CreateDefault();
      // The name is read from the settings section after the control is created.
      userControl.Name = ConfigurationSettings.DefaultForm;
      return userControl;
    }


    public static TemplateFormsSettings ConfigurationSettings
    {
      get
      {
        return factory.GetConfigurationSettings();
      }

    }
    #endregion
  }

  public class TemplateFormsInstanceFactory : CustomDefaultObjectFactoryBase<UserControl, TemplateFormsCustomFactory, DefaultTemplateFormRetriever>
  {
    public TemplateFormsInstanceFactory()
      : base()
    {
    }
    public TemplateFormsInstanceFactory(IConfigurationSource configurationSource)
      : base(configurationSource)
    {

    }

    public TemplateFormsSettings GetConfigurationSettings()
    {
      // The section is looked up under TemplateFormsSettings.SectionName and cast to the settings
      // type.
      TemplateFormsSettings templateFormsSettings = (TemplateFormsSettings)configurationSource.GetSection(TemplateFormsSettings.SectionName);
      return templateFormsSettings;
    }

  }

}

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using System.Configuration;
using TalroTor.EhrBank.VirtualEhrApi;
using TalroTor.EhrGate;

namespace TalroTor.EhrGateApi
{
  /// <summary>
  /// EhrGate component settings.
  /// </summary>
  public class EhrGateSettings : SerializableConfigurationSection
  {
    #region constants

    /// <summary>
    /// The name of the configuration section.
    /// </summary>
    public const string SectionName = "ehrGateConfiguration";

    // Element/attribute names
    private const string ehrClientProvidersProperty = "ehrClientProviders";
    /// <summary>
    /// These strings must match the attribute and element names used in the configuration file.
    /// </summary>
    private const string ehrGateProvidersProperty = "ehrGateProviders";
    private const string defaultEhrClientProperty = "defaultEhrClient";
    private const string authenticationProviderProperty = "authenticationProvider";
    private const string extractServiceProviderProperty = "extractServiceProvider";

    #endregion

    #region properties

    /// <summary>
    /// Registered EHR system Data Access API providers.
    /// </summary>
    [ConfigurationProperty(ehrClientProvidersProperty, IsRequired = false)]
    public NamedElementCollection<VirtualEhrData> EhrClientProviders
    {
      get
      {
        // When the element is absent from the file, System.Configuration returns an empty
        // collection, not null.
        return (NamedElementCollection<VirtualEhrData>)base[ehrClientProvidersProperty];
      }
    }

    /// <summary>
    /// Registered EhrGate providers.
    /// </summary>
    [ConfigurationProperty(ehrGateProvidersProperty, IsRequired = false)]
    public NameTypeConfigurationElementCollection<EhrGateData> EhrGateProviders
    {
      get
      {
        // Holds named, typed gateway entries whose types come from each entry's type attribute.
        return (NameTypeConfigurationElementCollection<EhrGateData>)base[ehrGateProvidersProperty];
      }
    }

    /// <summary>
    /// The name of the default EHR client provider.
    /// </summary>
    [ConfigurationProperty(defaultEhrClientProperty, IsRequired = true)]
    public string DefaultEhrClient
    {
      get
      {
        // Marked required, so loading the section fails when this attribute is missing.
        return (string)base[defaultEhrClientProperty];
      }
    }

    /// <summary>
    /// The authentication provider.
    /// </summary>
    [ConfigurationProperty(authenticationProviderProperty, IsRequired = false)]
    public string AuthenticationProvider
    {
      get
      {
        // Optional, so this may be null or empty and callers must handle that.
        return (string)base[authenticationProviderProperty];
      }
    }

    /// <summary>
    /// The name of the Extract Service provider to use.
    /// </summary>
    [ConfigurationProperty(extractServiceProviderProperty, IsRequired = false)]
    public string ExtractServiceProvider
    {
      get
      {
        // Optional like the authentication provider, so callers must allow for no value.
        return (string)base[extractServiceProviderProperty];
      }
    }

    #endregion
  }
}

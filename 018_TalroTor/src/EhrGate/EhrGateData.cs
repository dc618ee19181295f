using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using TalroTor.EhrBank.VirtualEhrApi;
using System;

namespace TalroTor.EhrGate
{
  /// <summary>
  /// Configuration data for EHR gateways.
  /// </summary>
  [AssemblerAttribute(typeof(NonBindableEhrGateAssembler))]
  public class EhrGateData : NameTypeConfigurationElement
  {
    #region constants

    // Element/attribute names
    private const string sessionTimeoutProperty = "sessionTimeoutInMinutes";
    private const string ehrServerProperty = "ehrServer";
    private const string languageProperty = "language";
    private const string templateRepositoryProperty = "templateRepository";
    private const string operationalRepositoryProperty = "operationalRepository";
    private const string terminologyPathProperty = "terminologyPath";
    private const string archetypeRepositoryProperty = "archetypeRepository";

    #endregion

    #region fields

    /// <summary>
    /// Created the first time it is needed and then reused for every later read of Source.
    /// </summary>
    private IConfigurationSource configurationSource;

    #endregion

    #region internal methods

    /// <summary>
    /// Creates an EhrGate configuration data object from the specified virtual EHR configuration data object.
    /// </summary>
    /// <param name="virtualEhrSettings">The virtual Ehr configuration data.</param>
    /// <returns>The new EhrGate configuration data object.</returns>
    internal static EhrGateData Create(VirtualEhrData virtualEhrSettings)
    {
      // Operational repository and session timeout are not copied, so they keep their defaults on
      // the new object.
      EhrGateData settings = new EhrGateData();

      settings.ArchetypeRepository = virtualEhrSettings.ArchetypeRepository;
      settings.EhrServer = virtualEhrSettings.EhrServer;
      settings.TemplateRepository = virtualEhrSettings.TemplateRepository;
      settings.TerminologyPath = virtualEhrSettings.TerminologyPath;
      settings.Language = virtualEhrSettings.Language;

      return settings;
    }

    #endregion
    #region constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="EhrGateData"/> class.
    /// </summary>
    public EhrGateData()
      : base("EhrGate", typeof(IEhrGate))
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="EhrGateData"/> class.
    /// </summary>
    /// <param name="name">The instance name.</param>
    /// <param name="type">The instance type.<see cref="Type"/></param>
    public EhrGateData(string name, Type type)
      : base(name, type)
    { }

    #endregion

    #region public properties

    /// <summary>
    /// The configuration source to use to resolve Data Access API values.
    /// </summary>
    public IConfigurationSource Source
    {
      get
      {
        if (configurationSource == null)
        {
          configurationSource = ConfigurationSourceFactory.Create();
        }

        return configurationSource;
      }
    }

    /// <summary>
    /// The authentication session timeout in minutes.
    /// </summary>
    [ConfigurationProperty(sessionTimeoutProperty, IsRequired = false)]
    public string SessionTimeoutInMinutes
    {
      get { return (string)base[sessionTimeoutProperty]; }
    }

    /// <summary>
    /// Gets the authenticator session timeout.
    /// </summary>
    /// <value>The session timeout in minutes of type <see cref="TimeSpan"/>.</value>
    /// <exception cref="System.OverflowException">thrown if value is too large.</exception>
    public TimeSpan SessionTimeout
    {
      get
      {
        double timeout;
        // A missing or unparsable value falls back to 30 minutes; for example "15" gives 15
        // minutes.
        if (!double.TryParse(SessionTimeoutInMinutes, out timeout))
        {
          timeout = 30;
        }

        // FromMinutes throws OverflowException for values beyond the TimeSpan range and
        // ArgumentException for NaN.
        return TimeSpan.FromMinutes(timeout);
      }
    }

    /// <summary>
    /// Name of the EHR server this instance should integrate with.
    /// </summary>
    /// <value>The server.</value>
    [ConfigurationProperty(ehrServerProperty, IsRequired = true)]
    public string EhrServer
    {
      get { return (string)base[ehrServerProperty]; }
      set { base[ehrServerProperty] = value; }
    }

    /// <summary>
    /// The two-letter ISO language code for this instance.
    /// </summary>
    /// <value>The language name.</value>
    [ConfigurationProperty(languageProperty, IsRequired = false)]
    public string Language
    {
      get { return (string)base[languageProperty]; }
      set { base[languageProperty] = value; }
    }

    /// <summary>
    /// Gets and sets the path of the template repository to use with this instance.
    /// </summary>
    /// <value>The template repository.</value>
    [ConfigurationProperty(templateRepositoryProperty, IsRequired = false)]
    public string TemplateRepository
    {
      get { return (string)base[templateRepositoryProperty]; }
      set { base[templateRepositoryProperty] = value; }
    }

    /// <summary>
    /// Gets and sets the path of the operational repository to use with this
    /// instance.
    /// </summary>
    /// <value>The operational repository.</value>
    [ConfigurationProperty(operationalRepositoryProperty, IsRequired = false)]
    public string OperationalRepository
    {
      get { return (string)base[operationalRepositoryProperty]; }
      set { base[operationalRepositoryProperty] = value; }
    }

    /// <summary>
    /// Gets and sets the path of the terminology (base directory) to use with
    /// this instance.
    /// </summary>
    /// <value>The terminology directory value.</value>
    [ConfigurationProperty(terminologyPathProperty, IsRequired = false)]
    public string TerminologyPath
    {
      get { return (string)base[terminologyPathProperty]; }
      set { base[terminologyPathProperty] = value; }
    }

    /// <summary>
    /// Gets and sets the path of the archetype repository to use with
    /// this instance.
    /// </summary>
    /// <value>The archetype repository.</value>
    [ConfigurationProperty(archetypeRepositoryProperty, IsRequired = false)]
    public string ArchetypeRepository
    {
      get { return (string)base[archetypeRepositoryProperty]; }
      set { base[archetypeRepositoryProperty] = value; }
    }

    #endregion

    #region internal methods

    /// <summary>
    /// Gets the virtual EHR configuration data.
    /// </summary>
    /// <returns>The new virtual EHR configuration data.</returns>
    internal VirtualEhrData GetVirtualEhrData()
    {
      // Mirrors Create in the other direction and copies the same five settings, leaving out
      // operational repository and timeout.
      VirtualEhrData virtualEhrSettings = new VirtualEhrData();

      virtualEhrSettings.ArchetypeRepository = ArchetypeRepository;
      virtualEhrSettings.EhrServer = EhrServer;
      virtualEhrSettings.TemplateRepository = TemplateRepository;
      virtualEhrSettings.TerminologyPath = TerminologyPath;
      virtualEhrSettings.Language = Language;

      return virtualEhrSettings;
    }

    #endregion
  }

  /// <summary>
  /// Configuration data for bindable EHR Gateway Api.
  /// </summary>
  [AssemblerAttribute(typeof(BindableEhrGateAssembler))]
  public class BindableEhrGateData : EhrGateData
  {
    #region constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="BindableEhrGateData"/> class.
    /// </summary>
    public BindableEhrGateData()
      : base("BindableEhrGate", typeof(BindableEhrGate))
    { }
    #endregion

  }
}

using System;
using System.Reflection;
using DesignByContract;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using TalroTor.EhrGateApi;
using TalroTor.EhrGateApi.Security;

namespace TalroTor.EhrGate
{
	/// <summary>
	/// This class manages a <see cref="IEhrGate"/> instance to be returned
	/// for the specific request.
	/// </summary>
	public static class EhrGateFactory
	{
		/// <summary>
		/// Creates a EhrGate with the specified provider name
		/// </summary>
		/// <param name="providerName"></param>
		/// <returns></returns>
		[Obsolete("Deprecated, don't use this methods in new usages use Create() or Create(string sessionTicket) instead")]
		public static IEhrGate CreateProvider(string providerName)
		{
			Check.Require(!string.IsNullOrEmpty(providerName), "providerName must not be null or empty");

			// Throws if the name has no entry under the ehrGateConfiguration section, and each
			// call builds a new provider.
			IEhrGate gate = ProviderFactory.Create(providerName);
			return gate;
		}

		/// <summary>
		/// This method returns an instance of a default EHR Gate provider.
		/// </summary>
		/// <returns></returns>
		[Obsolete("Deprecated, don't use this methods in new usages use Create() or Create(string sessionTicket) instead")]
		public static IEhrGate CreateDefault()
		{
			IEhrGate gate = ProviderFactory.CreateDefault();
			return gate;
		}

		/// <summary>
		/// Created lazily so that configuration is read only on first use by the obsolete methods
		/// or EhrGateVersion.
		/// </summary>
		private static EhrGateProviderFactory factory;
		private static object factoryLock = new object();
		private static EhrGateProviderFactory ProviderFactory
		{
			get
			{
				// Double-checked locking: the outer test skips the lock once the factory exists,
				// and the inner test stops two threads that both saw null from each building one.
				if (factory == null)
				{
					lock (factoryLock)
					{
						if (factory == null)
							factory = new EhrGateProviderFactory();
					}
				}

				return factory;
			}
		}
		
		/// <summary>
		/// Returns a nonBindable EHR Gate Instance
		/// </summary>
		/// <returns></returns>
		public static IEhrGate Create()
		{
			// Parameterless Create is always non-bindable; use Create(true) to get a bindable
			// gate.
			return Create(false);
		}

		/// <summary>
		/// This method creates a NonBindableEhrGate using the given configSource
		/// </summary>
		/// <param name="configSource"></param>
		/// <returns></returns>
		public static IEhrGate Create(IConfigurationSource configSource)
		{
			// Skips the named-provider configuration and builds the gate straight from the given
			// source.
			return new NonBindableEhrGate(configSource);
		}
		
		/// <summary>
		/// Returns an <see cref="IEhrGate"/> instance to be used for the specific request
		/// </summary>
		/// <returns></returns>
		public static IEhrGate Create(bool isBindable)
		{
			if (isBindable)
				return new BindableEhrGate();
			else
				return new NonBindableEhrGate();
		}

		/// <summary>
		/// Returns an <see cref="IEhrGate"/> instance to be used for the specific request
		/// </summary>
		/// <param name="sessionTicket">
		/// Session ticket used to authenticate the user requesting for the content returned by this method
		/// </param>
		/// <returns>an EhrGate linked to the given session ticket</returns>
		public static IEhrGate Create(string sessionTicket)
		{
			// The ticket is set after construction, so the gate exists without a session until
			// this line runs.
			IEhrGate gate = Create();
			gate.SessionTicket = sessionTicket;
			return gate;
		}

		/// <summary>
		///  Returns an <see cref="IEhrGate"/> instance to be used for the specific request
		///  and also indicate if the session is bindable or not
		/// </summary>
		/// <param name="sessionTicket"></param>
		/// <param name="isBindable"></param>
		/// <returns></returns>
		public static IEhrGate Create(string sessionTicket, bool isBindable)
		{
			IEhrGate gate = Create(isBindable);
			gate.SessionTicket = sessionTicket;
			return gate;
		}

		/// <summary>
		/// Determines if the given session ticket is assigned to an ehr gate
		/// </summary>
		/// <param name="sessionTicket">the ticket</param>
		/// <returns>true if it is an ehr gate session</returns>
		public static bool IsEhrGateSession(string sessionTicket)
		{
			Check.Require(!string.IsNullOrEmpty(sessionTicket), "session ticket must not be null or empty");
			// Only checks that the session manager knows the ticket; no gate is created or looked
			// up.
			return SessionManager.Instance.IsValidTicket(sessionTicket);				
		}

		/// <summary>
		/// Gets the version of EhrGate
		/// </summary>
		public static string EhrGateVersion
		{
			get
			{
				return ProviderFactory.EhrGateVersion;
			}
		}

		/// <summary>
		/// Creates a default EhrGate2 instance. <br/>
		/// Only IEhrGate2 method will be available.
		/// To Access IEhrGate methods must use a IEhrGate provider instance.
		/// </summary>
		/// <returns>An instance of IEhrGate2</returns>
		/// <exception cref="System.ApplicationException">If default provider doesn't implements IEhrGate2 interface</exception>
		public static IEhrGate2 CreateEhrGate2()
		{
			// A default provider that lacks IEhrGate2 makes the cast yield null, which is turned
			// into an ApplicationException below.
			IEhrGate2 gate2 = CreateDefault() as IEhrGate2;
			if (gate2 == null)
				throw new ApplicationException("Default EhrGate provide does not implement IEhrGate2");
			
			return gate2;
		}
	}

	/// <summary>
	/// Creates configured <see cref="IEhrGate"/> providers by name.
	/// </summary>
	public class EhrGateProviderFactory : NameTypeFactoryBase<IEhrGate>
	{
		/// <summary>
		/// Creates an Instance of EhrGateProviderFactory
		/// </summary>
		public EhrGateProviderFactory()
			: base(ConfigurationSourceFactory.Create())
		{}

		public EhrGateProviderFactory(IConfigurationSource configurationSource)
			: base(configurationSource)
		{}

		/// <summary>
		/// Gets the EhrGate API version
		/// </summary>
		public string EhrGateVersion
		{
			get
			{
				Version version = Assembly.GetExecutingAssembly().GetName().Version;
				if (version.Build > 0)
					return string.Format("{0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision);
				else
					return string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build);
			}
		}
	}

	/// <summary>
	/// Maps a missing provider name to the configured default EHR client.
	/// </summary>
	internal class DefaultNameRetriever : IConfigurationNameMapper
	{
		public string MapName(string name, IConfigurationSource configSource) 
		{
			if (name == null) {
				// A null name means the caller asked for the default, so the DefaultEhrClient
				// setting is returned; an empty string is passed through unchanged.
				return ((EhrGateSettings)configSource.GetSection("ehrGateConfiguration")).DefaultEhrClient;
			}

			return name;
		}
	}

	/// <summary>
	/// This class retrieves the EhrGateData of a provider from the EhrGateSettings.
	/// </summary>
	internal class EhrGateCustomFactory : AssemblerBasedCustomFactory<IEhrGate, EhrGateData>
	{
		protected override EhrGateData GetConfiguration(string name, IConfigurationSource configurationSource)
		{
			EhrGateSettings ehrGateSettings = (EhrGateSettings)configurationSource.GetSection("ehrGateConfiguration");
			// Looks up the provider entry by the name that has already been mapped.
			return ehrGateSettings.EhrGateProviders.Get(name);
		}
	}
	
	public class NonBindableEhrGateAssembler : IAssembler<IEhrGate, EhrGateData>
	{	
		public IEhrGate Assemble(Microsoft.Practices.ObjectBuilder.IBuilderContext context, EhrGateData objectData, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
		{
			// Unlike the bindable assembler, this passes the whole configuration source along with
			// the provider data.
			return new NonBindableEhrGate(configurationSource, objectData);
		}
	}

	public class BindableEhrGateAssembler : IAssembler<IEhrGate, BindableEhrGateData>
	{	
		public IEhrGate Assemble(Microsoft.Practices.ObjectBuilder.IBuilderContext context, BindableEhrGateData objectData, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
		{
			return new BindableEhrGate(objectData);
		}
	}
}

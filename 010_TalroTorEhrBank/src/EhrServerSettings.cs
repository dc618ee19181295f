using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace TalroTor.EhrBank
{
	/// <summary>
	/// EnterpriseLibrary configuration section model for ObjectBuilder providers.
	/// Creates instances of classes implementing <see cref="IEhrService" />.
	/// Typicaly classes extending <see cref="EhrService"/>.
	/// See serviceConfiguration in sectionExtensionConfiguration in
	/// TalroTor.EhrBank.Tests/app.config for an example.
	/// </summary>
	public class EhrServerSettings : SerializableConfigurationSection
	{
		/// <summary>
		/// Name of the <see cref="EhrServiceProviderFactory" /> configuration element.
		/// </summary>
		public const string SectionName = "ehrServerConfiguration";

		/// <summary>
		/// Name of the defaultEhrServer property.
		/// </summary>
		private const string defaultEhrServerProperty = "defaultEhrServer";

		/// <summary>
		/// Name of the ehrServerProviders property.
		/// </summary>
		private const string ehrServerProviderProperty = "ehrServerProviders";

        /// <summary>
        /// These multimedia settings share this section with the EHR server settings;
        /// MultimediaServiceCustomFactory and MultimediaProviderDefaultRetriever read them from
        /// here.
        /// </summary>
        private const string multimediaProvidersProperty = "multimediaProviders";
        private const string defaultMultimediaProviderProperty = "defaultMultimediaProvider";

		/// <summary>
		/// A collection of named instances of <see cref="EhrServerData" />.
		/// </summary>
		[ConfigurationProperty(ehrServerProviderProperty, IsRequired = true)]
		public NameTypeConfigurationElementCollection<EhrServerData> EhrServerProviders 
		{
			// The ConfigurationProperty attribute above marks this collection as required, so
			// loading fails when the ehrServerProviders element is absent.
			get
			{
				return (NameTypeConfigurationElementCollection<EhrServerData>)this[ehrServerProviderProperty];
			}
		}

		/// <summary>
		/// Name of a default service instance.
		/// </summary>
		[ConfigurationProperty(defaultEhrServerProperty, IsRequired = false)]
		public string DefaultEhrServer
		{
			// Returns null when the attribute is not set, and DefaultNameRetriever then passes
			// that null on as the name to create.
			get
			{
				return (string)this[defaultEhrServerProperty];
			}
		}

        /// <summary>
        /// A collection of named instances of <see cref="MultimediaProviderData" />.
        /// </summary>
        [ConfigurationProperty(multimediaProvidersProperty, IsRequired = false)]
        public NameTypeConfigurationElementCollection<MultimediaProviderData> MultimediaProviders
        {
            // Not required, so config without multimedia providers still loads; lookups then run
            // against an empty collection.
            get
            {
                return (NameTypeConfigurationElementCollection<MultimediaProviderData>)this[multimediaProvidersProperty];
            }
        }


		/// <summary>
		/// Name of the provider used when none is given; null when the attribute is not set.
		/// </summary>
		[ConfigurationProperty(defaultMultimediaProviderProperty, IsRequired = false)]
		public string DefaultMultimediaProvider
		{
			get
			{
				return (string)this[defaultMultimediaProviderProperty];
			}
		}

    }
}

/*
 * Models the ehrNotificationConfiguration section as a required ehrNotificationProviders
 * collection. Each element names one IEhrNotification implementation and its type, and
 * EhrNotificationCustomFactory reads these elements when it builds a notifier.
 */
using System;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace TalroTor.EhrBank
{
    public class EhrNotificationSettings : SerializableConfigurationSection
    {
        public const string SectionName = "ehrNotificationConfiguration";

		private const string ehrNotificationProviderProperty = "ehrNotificationProviders";

        /// <summary>
        /// List of available EhrNotifications.
        /// </summary>
		[ConfigurationProperty(ehrNotificationProviderProperty, IsRequired = true)]
		public NameTypeConfigurationElementCollection<EhrNotificationData> EhrNotificationProviders
		{
			get
			{
				return (NameTypeConfigurationElementCollection<EhrNotificationData>)this[ehrNotificationProviderProperty];
			}
		}
    }

    public class EhrNotificationData : NameTypeConfigurationElement
    {
        /// <summary>
        /// The parameterless constructor defaults the name to "EhrNotification" and the expected
        /// type to IEhrNotification; the two-argument constructor sets both explicitly.
        /// </summary>
        public EhrNotificationData() : base("EhrNotification", typeof(IEhrNotification)) { }
        public EhrNotificationData(string name, Type type) : base(name, type) { }
    }
}

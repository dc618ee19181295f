/*
 * Exposes static entry points that build EHR servers and services, either by configured name or
 * from the configured default. One configuration source is created when the type initializes and
 * is shared by two provider factories, one for IOpenEhrServer and one for IEhrService. The
 * overloads that take an IPrincipal pass it to the service factory, which assigns it to the new
 * service's User property through reflection.
 */
using System;
using System.Security.Principal;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace TalroTor.EhrBank
{
    public static class EhrServerFactory
    {
		/// <summary>
		/// Static field initializers run in textual order, so this field must stay above the two
		/// factories that receive it.
		/// </summary>
		private static IConfigurationSource configSource = ConfigurationSourceFactory.Create();

		private static EhrServerProviderFactory factory = new EhrServerProviderFactory(configSource);
        private static EhrServiceProviderFactory ehrServiceFactory = new EhrServiceProviderFactory(configSource);

        public static IEhrServer CreateEhrServer(string ehrServerName)
        {
            // The factory returns IOpenEhrServer. If the configured type does not also implement
            // IEhrServer, the as-cast gives null and an ApplicationException is raised.
            IEhrServer returned = Create(ehrServerName) as IEhrServer;

            if (returned == null)
                throw new ApplicationException("Configured EhrServer must implement IEhrServer");

            return returned;
        }

        public static IEhrServer CreateEhrServer()
        {
            IEhrServer returned = Create() as IEhrServer;

            if (returned == null)
                throw new ApplicationException("Configured EhrServer must implement IEhrServer");

            return returned;
        }

        public static IOpenEhrServer Create(string ehrServerName)
        {
            return factory.Create(ehrServerName);
        }

        public static IOpenEhrServer Create()
        {
            return factory.CreateDefault();
        }

        public static IEhrService CreateEhrService(string ehrServerName)
        {
            return ehrServiceFactory.Create(ehrServerName);
        }

        public static IEhrService CreateEhrService()
        {
            return ehrServiceFactory.CreateDefault();
        }

        public static IEhrService CreateEhrService(string ehrServerName, IPrincipal user)
        {
            return ehrServiceFactory.Create(ehrServerName, user);
        }

        public static IEhrService CreateEhrService(IPrincipal user)
        {
            return ehrServiceFactory.CreateDefault(user);
        }


    }
}

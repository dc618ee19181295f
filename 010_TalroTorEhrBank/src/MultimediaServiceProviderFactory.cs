using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using System.Security.Principal;
using System;
using System.Reflection;
using DesignByContract;

namespace TalroTor.EhrBank
{
    /// <summary>
    /// The attributes link this factory to its custom factory and to the name mapper that handles
    /// the default provider.
    /// </summary>
    [CustomFactory(typeof(MultimediaServiceCustomFactory))]
    [ConfigurationNameMapper(typeof(MultimediaProviderDefaultRetriever))]
    public class MultimediaServiceProviderFactory : NameTypeFactoryBase<IMultimediaService>
    {
        public MultimediaServiceProviderFactory(IConfigurationSource configurationSource)
            : base(configurationSource) { }

        /// <summary>
        /// Create an <see cref="IMultimediaService" /> with the <see name="default"/> provider 
        /// and set the <see cref="IPrincipal" /> <paramref name="user"/> for this new instance.
        /// </summary>
        public IMultimediaService CreateDefault(IPrincipal user)
        {
            // Same order as in EhrServiceProviderFactory: build the service first, then set the
            // user; a null user throws after the service has been built.
            IMultimediaService service = this.CreateDefault();
            this.SetUser(service, user);
            return service;
        }

        /// <summary>
        /// Create and <see cref="IMultimediaService" /> with the <paramref name="name"/> Ehr and set
        /// the <see cref="IPrincipal" /> <paramref name="user"/>.
        /// </summary>
        /// <param name="name">Ehr Service instance name. Must be non-null.</param>
        /// <param name="user">User that will be used by the Ehr. Must be non-null.</param>
        /// <returns> New <see cref="IMultimediaService" /> for <paramref name="name"/>.</returns>
        public IMultimediaService Create(string name, IPrincipal user)
        {
            IMultimediaService service = this.Create(name);
            this.SetUser(service, user);
            return service;
        }


        /// <summary>
        /// Invoke the EHR service setter.
        /// </summary>
        /// <param name="service">Service returned by this configuration context.</param>
        /// <param name="user">User requesting the Service.</param>
        private void SetUser(IMultimediaService service, IPrincipal user)
        {
            Check.Require(user != null, "user must not be null");

            Type serviceType = service.GetType();
            // Only a public User property of type IPrincipal is found; if it is missing or has no
            // public setter, ApplicationException is thrown.
            PropertyInfo userProperty = serviceType.GetProperty("User", typeof(IPrincipal));

            if (userProperty == null)
                throw new ApplicationException("EHR service must have public User property of type IPrincipal");

            MethodInfo setterMethod = userProperty.GetSetMethod();

            if (setterMethod == null)
                throw new ApplicationException("EHR service must have public User property setter");

            // Exceptions thrown by the setter come back wrapped in TargetInvocationException.
            setterMethod.Invoke(service, new object[] { user });
        }
    }
}

using System.Security.Principal;
using DesignByContract;
using System;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace TalroTor.EhrBank
{
    /// <summary>
    /// Factory for IEhrService that also sets the requesting user after the service is built,
    /// because IEhrService exposes no member for this.
    /// </summary>
    public class EhrServiceProviderFactory : NameTypeFactoryBase<IEhrService>
    {
        public EhrServiceProviderFactory(IConfigurationSource configurationSource)
            : base(configurationSource)
        { }

        /// <summary>
        /// Create an <see cref="IEhrService" /> with the <see name="default"/> Ehr Server 
        /// and set the <see cref="IPrincipal" /> <paramref name="user"/> for this new instance.
        /// </summary>
        public IEhrService CreateDefault(IPrincipal user)
        {
            // The user is set only after the service is built; SetUser throws if user is null, and
            // the service that was just created is then dropped.
            IEhrService service = this.CreateDefault();
            this.SetUser(service, user);
            return service;
        }

        /// <summary>
        /// Create and <see cref="IEhrService" /> with the <paramref name="name"/> Ehr and set
        /// the <see cref="IPrincipal" /> <paramref name="user"/>.
        /// </summary>
        /// <param name="name">Ehr Service instance name. Must be non-null.</param>
        /// <param name="user">User that will be used by the Ehr. Must be non-null.</param>
        /// <returns> New <see cref="IEhrService" /> for <paramref name="name"/>.</returns>
        public IEhrService Create(string name, IPrincipal user)
        {
            IEhrService service = this.Create(name);
            this.SetUser(service, user);
            return service;
        }


        /// <summary>
        /// Invoke the EHR service setter.
        /// </summary>
        /// <param name="service">Service returned by this configuration context.</param>
        /// <param name="user">User requesting the Service.</param>
        private void SetUser(IEhrService service, IPrincipal user)
        {
            // Checked before any reflection so that a null user fails with a contract message and
            // not inside Invoke.
            Check.Require(user != null, "user must not be null");

            Type serviceType = service.GetType();
            // Finds only a public property with this exact name and a return type of IPrincipal; a
            // property of a derived principal type is not matched.
            PropertyInfo userProperty = serviceType.GetProperty("User", typeof(IPrincipal));

            if (userProperty == null)
                throw new ApplicationException("EHR service must have public User property of type IPrincipal");

            MethodInfo setterMethod = userProperty.GetSetMethod();

            if (setterMethod == null)
                throw new ApplicationException("EHR service must have public User property setter");

            // If the setter throws, the exception arrives wrapped in TargetInvocationException.
            setterMethod.Invoke(service, new object[] { user });
        }
    }
}

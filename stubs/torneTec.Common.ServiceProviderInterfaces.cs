// Stand-in for the layouter host (namespace torneTec.Common.ServiceProviderInterfaces). Not the host itself.
namespace torneTec.Common.ServiceProviderInterfaces
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The host's service registry.
    /// </summary>
    public interface ISpServiceProvider
    {
        void RegisterService(object service, Guid guid);
    }

    /// <summary>
    /// Keeps the registered services by GUID.
    /// </summary>
    public class SpServiceProvider : ISpServiceProvider
    {
        private readonly Dictionary<Guid, object> services = new Dictionary<Guid, object>();

        public void RegisterService(object service, Guid guid)
        {
            this.services[guid] = service;
        }

        /// <summary>
        /// Gives the service registered under the GUID, or null.
        /// </summary>
        public object GetService(Guid guid)
        {
            object service;
            this.services.TryGetValue(guid, out service);
            return service;
        }
    }
}

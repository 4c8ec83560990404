namespace KactusDiscovery
{
    /// <summary>
    /// Opens the channel that KNmCtpli talks through. net.tcp is used because the contract is
    /// session-bound and net.tcp gives each channel its own session; security is off, as on the
    /// application server's endpoint.
    /// </summary>
    public class ServiceWrapper<T>
    {
        /// <summary>
        /// valueA is the application server's host and port (localhost:8808, say), valueB the
        /// service's name (KNmCtpliWCF).
        /// </summary>
        public ServiceWrapper(string valueA, string valueB)
        {
            global::System.ServiceModel.NetTcpBinding binding = new global::System.ServiceModel.NetTcpBinding(global::System.ServiceModel.SecurityMode.None);
            global::System.ServiceModel.EndpointAddress address = new global::System.ServiceModel.EndpointAddress("net.tcp://" + valueA + "/" + valueB);
            Channel = new global::System.ServiceModel.ChannelFactory<T>(binding, address).CreateChannel();
        }

        public T Channel { get; private set; }
    }
}

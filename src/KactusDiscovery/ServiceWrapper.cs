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
        /// The endpoint is net.tcp://hostAndPort/serviceName, for example
        /// net.tcp://localhost:8808/KNmCtpliWCF.
        /// </summary>
        public ServiceWrapper(string hostAndPort, string serviceName)
        {
            global::System.ServiceModel.NetTcpBinding binding = new global::System.ServiceModel.NetTcpBinding(global::System.ServiceModel.SecurityMode.None);
            global::System.ServiceModel.EndpointAddress address = new global::System.ServiceModel.EndpointAddress("net.tcp://" + hostAndPort + "/" + serviceName);
            Channel = new global::System.ServiceModel.ChannelFactory<T>(binding, address).CreateChannel();
        }

        public T Channel { get; private set; }
    }
}

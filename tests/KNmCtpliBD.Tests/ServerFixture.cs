namespace KNmCtpliBD.Tests
{
    /// <summary>
    /// The stand-in application server on a free loopback port, shared by the tests that don't
    /// stop it.
    /// </summary>
    public class ServerFixture : global::System.IDisposable
    {
        public ServerFixture()
        {
            Server = new global::AppServer.StandInServer(0);
            Server.Start();
        }

        public global::AppServer.StandInServer Server { get; private set; }

        public void Dispose()
        {
            Server.Stop();
        }
    }
}

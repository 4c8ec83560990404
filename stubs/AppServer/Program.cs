// Stand-in for the application server: starts it on loopback for the example and for manual tries.
namespace AppServer
{
    public static class Program
    {
        /// <summary>
        /// The first argument is the port (8808 when absent); the server runs until its input ends
        /// or Ctrl+C.
        /// </summary>
        public static void Main(string[] args)
        {
            global::AppServer.StandInServer server = new global::AppServer.StandInServer(args.Length > 0 ? int.Parse(args[0]) : 8808);
            server.Start();
            global::System.Console.WriteLine("Servidor de prueba escuchando en 127.0.0.1:" + server.Port);
            global::System.Console.In.ReadToEnd();
            server.Stop();
        }
    }
}

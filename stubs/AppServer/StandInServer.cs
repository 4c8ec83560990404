// Stand-in for the application server: listens on loopback, speaks the .NET Message Framing that
// the WCF client uses for net.tcp with security None, and hands each message to BridgeService.
namespace AppServer
{
    /// <summary>
    /// One BridgeService per connection, because the contract is session-bound: a new channel is
    /// a new session and must log in again.
    /// </summary>
    public class StandInServer
    {
        private global::System.Net.Sockets.TcpListener listener;
        private readonly global::System.Collections.Concurrent.ConcurrentDictionary<global::System.Net.Sockets.TcpClient, bool> connections = new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.Net.Sockets.TcpClient, bool>();
        private static readonly string ContractNamespace = ((global::System.ServiceModel.ServiceContractAttribute)global::System.Attribute.GetCustomAttribute(typeof(global::KNmCtpliBD.ServiceReference.IBridgeContract), typeof(global::System.ServiceModel.ServiceContractAttribute))).Namespace;
        private static readonly global::System.Type[] KnownTypes = new[] { typeof(object[]) };

        /// <summary>
        /// Port 0 takes a free one; after Start, Port holds the one in use, so a later Start
        /// listens on the same port again.
        /// </summary>
        public StandInServer(int port)
        {
            Port = port;
        }

        public int Port { get; private set; }

        public void Start()
        {
            listener = new global::System.Net.Sockets.TcpListener(global::System.Net.IPAddress.Loopback, Port);
            listener.Start();
            Port = ((global::System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            global::System.Net.Sockets.TcpListener current = listener;
            global::System.Threading.Tasks.Task.Run(async () =>
            {
                while (true)
                {
                    global::System.Net.Sockets.TcpClient client;
                    try { client = await current.AcceptTcpClientAsync(); }
                    catch (global::System.Exception) { return; }
                    connections[client] = true;
                    _ = global::System.Threading.Tasks.Task.Run(() => Serve(client));
                }
            });
        }

        /// <summary>
        /// Closes the listener and every open connection, as a server that goes down would.
        /// </summary>
        public void Stop()
        {
            listener.Stop();
            foreach (global::System.Net.Sockets.TcpClient client in connections.Keys) client.Close();
            connections.Clear();
        }

        private void Serve(global::System.Net.Sockets.TcpClient client)
        {
            global::System.ServiceModel.Channels.MessageEncoder encoder = new global::System.ServiceModel.Channels.BinaryMessageEncodingBindingElement().CreateMessageEncoderFactory().CreateSessionEncoder();
            global::System.ServiceModel.Channels.BufferManager buffers = global::System.ServiceModel.Channels.BufferManager.CreateBufferManager(0, int.MaxValue);
            global::AppServer.BridgeService service = new global::AppServer.BridgeService();
            try
            {
                global::System.Net.Sockets.NetworkStream stream = client.GetStream();
                while (true)
                {
                    switch (stream.ReadByte())
                    {
                        case 0x00: stream.ReadExactly(new byte[2]); break;           // version
                        case 0x01: case 0x03: stream.ReadByte(); break;              // mode, known encoding
                        // The via is read and thrown away, so any service name in the address
                        // reaches BridgeService; a WCF net.tcp host matches the via against the
                        // endpoints it serves and refuses an unknown one.
                        case 0x02: stream.ReadExactly(new byte[ReadSize(stream)]); break; // via
                        case 0x0C: stream.WriteByte(0x0B); break;                    // preamble end: ack
                        case 0x06:                                                   // sized envelope
                            int size = ReadSize(stream);
                            byte[] buffer = buffers.TakeBuffer(size);
                            stream.ReadExactly(buffer, 0, size);
                            global::System.ServiceModel.Channels.Message request = encoder.ReadMessage(new global::System.ArraySegment<byte>(buffer, 0, size), buffers);
                            global::System.ArraySegment<byte> reply = encoder.WriteMessage(Dispatch(service, request), int.MaxValue, buffers);
                            stream.WriteByte(0x06);
                            WriteSize(stream, reply.Count);
                            stream.Write(reply.Array, reply.Offset, reply.Count);
                            buffers.ReturnBuffer(reply.Array);
                            break;
                        case 0x07: stream.WriteByte(0x07); return;                   // end
                        default: return;
                    }
                }
            }
            catch (global::System.Exception)
            {
                // The connection was closed under us, by Stop or by the client.
            }
            finally
            {
                connections.TryRemove(client, out _);
                client.Close();
            }
        }

        /// <summary>
        /// The Action picks the contract method; its in and ref parameters are read by name from
        /// the wrapper element, and the reply carries the result, then the out and ref parameters.
        /// </summary>
        private static global::System.ServiceModel.Channels.Message Dispatch(global::AppServer.BridgeService service, global::System.ServiceModel.Channels.Message request)
        {
            global::System.Reflection.MethodInfo method = null;
            global::System.ServiceModel.OperationContractAttribute operation = null;
            foreach (global::System.Reflection.MethodInfo candidate in typeof(global::KNmCtpliBD.ServiceReference.IBridgeContract).GetMethods())
            {
                operation = (global::System.ServiceModel.OperationContractAttribute)global::System.Attribute.GetCustomAttribute(candidate, typeof(global::System.ServiceModel.OperationContractAttribute));
                if (operation.Action == request.Headers.Action) { method = candidate; break; }
            }
            // When no contract method carries the Action, method stays null and this throws, which
            // ends the connection through the catch in Serve; a WCF host instead answers such a
            // message with an ActionNotSupported fault.
            global::System.Reflection.ParameterInfo[] parameters = method.GetParameters();
            object[] args = new object[parameters.Length];
            global::System.Xml.XmlDictionaryReader reader = request.GetReaderAtBodyContents();
            reader.ReadStartElement(method.Name, ContractNamespace);
            for (int i = 0; i < parameters.Length; i++)
            {
                if (!parameters[i].IsOut) args[i] = Serializer(parameters[i].ParameterType, parameters[i].Name).ReadObject(reader);
            }

            global::System.ServiceModel.Channels.Message reply;
            try
            {
                object result = method.Invoke(service, args);
                reply = global::System.ServiceModel.Channels.Message.CreateMessage(request.Version, operation.ReplyAction, new global::AppServer.StandInServer.ReplyBody(writer =>
                {
                    writer.WriteStartElement(method.Name + "Response", ContractNamespace);
                    if (method.ReturnType != typeof(void)) Serializer(method.ReturnType, method.Name + "Result").WriteObject(writer, result);
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        if (parameters[i].ParameterType.IsByRef) Serializer(parameters[i].ParameterType, parameters[i].Name).WriteObject(writer, args[i]);
                    }
                    writer.WriteEndElement();
                }));
            }
            catch (global::System.Reflection.TargetInvocationException exception)
            {
                // Any exception the service throws goes back with its own message here; a WCF host
                // with default settings passes the text through only for a FaultException and
                // hides it for other exceptions.
                reply = global::System.ServiceModel.Channels.Message.CreateMessage(request.Version, new global::System.ServiceModel.FaultCode("Receiver"), exception.InnerException.Message, "http://www.w3.org/2005/08/addressing/soap/fault");
            }
            reply.Headers.RelatesTo = request.Headers.MessageId;
            return reply;
        }

        private static global::System.Runtime.Serialization.DataContractSerializer Serializer(global::System.Type type, string name)
        {
            return new global::System.Runtime.Serialization.DataContractSerializer(type.IsByRef ? type.GetElementType() : type, name, ContractNamespace, KnownTypes);
        }

        /// <summary>
        /// Sizes are 7-bit groups, low bits first, the high bit set where more follow.
        /// </summary>
        private static int ReadSize(global::System.IO.Stream stream)
        {
            int size = 0;
            for (int shift = 0; ; shift += 7)
            {
                int next = stream.ReadByte();
                if (next < 0) throw new global::System.IO.EndOfStreamException();
                size |= (next & 0x7F) << shift;
                if ((next & 0x80) == 0) return size;
            }
        }

        private static void WriteSize(global::System.IO.Stream stream, int size)
        {
            for (; size >= 0x80; size >>= 7) stream.WriteByte((byte)(size | 0x80));
            stream.WriteByte((byte)size);
        }

        private class ReplyBody : global::System.ServiceModel.Channels.BodyWriter
        {
            private readonly global::System.Action<global::System.Xml.XmlDictionaryWriter> write;

            public ReplyBody(global::System.Action<global::System.Xml.XmlDictionaryWriter> write) : base(true)
            {
                this.write = write;
            }

            protected override void OnWriteBodyContents(global::System.Xml.XmlDictionaryWriter writer)
            {
                write(writer);
            }
        }
    }
}

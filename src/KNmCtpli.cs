/*
 * Exposes a remote service to COM callers. The public methods turn COM variants into the arrays
 * the service contract expects, call the channel held in com, and hand the outputs back as
 * objects. Set_Appserver must run first to build that channel, then ProgramLogin, because
 * InicializaServer replays the stored address and login input when a call fails on the connection.
 * Inside the try blocks, service faults and other errors become COMException. Connection failures
 * and timeouts are handled per method: by reconnecting and retrying once, by reporting a zero
 * result through the outputs, or by throwing with the inactivity message.
 */
namespace KNmCtpliBD
{
    [global::System.Runtime.InteropServices.ComVisible(true)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [global::System.Runtime.InteropServices.Guid("F077D7E5-DCC7-4630-9814-E6119B7AF5CC")]
    [global::System.Runtime.InteropServices.ProgId("KNmCtpliBD.KNmCtpli")]
    public class KNmCtpli : global::KNmCtpliBD.IKNmCtpli, global::Midas.IAppServer, global::System.IDisposable
    {
        /// <summary>
        /// Null until Set_Appserver runs. A service call made earlier fails inside its try block
        /// and is reported as a COMException.
        /// </summary>
        private global::KNmCtpliBD.ServiceReference.IBridgeContract com;
        /// <summary>
        /// Login input saved by ProgramLogin so InicializaServer can send the same data again over
        /// a new channel.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Written only through InicializaServer's out argument: the data array of the replayed
        /// login, or a boxed 0 when that login could not connect.
        /// </summary>
        private object g_data_out;
        /// <summary>
        /// Error text of the last replayed login. It becomes the COMException message when that
        /// login fails.
        /// </summary>
        private string g_Txterror;
        /// <summary>
        /// Address and service name from the last Set_Appserver call, which InicializaServer passes
        /// back to it to build a fresh channel.
        /// </summary>
        private string g_hostAndPort;
        private string g_serviceName;

        /// <summary>
        /// Retries once only when the channel had already failed before the call. A second failure
        /// in the retry is not caught here, so it reaches the COM caller as the raw exception.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // FaultException derives from CommunicationException, so its catch must come first. A
            // server fault is passed on with only its own message and is never retried.
            try
            {
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result is returned as DBNull.Value, which reaches a COM caller as a
                // VT_NULL variant rather than VT_EMPTY.
                return result == null ? global::System.DBNull.Value : result;
            }
            catch (global::System.ServiceModel.FaultException faultexception)
            {
                throw new global::System.Runtime.InteropServices.COMException(faultexception.Message);
            }
            catch (global::System.ServiceModel.CommunicationException ex)
            {
                // Reconnect and log in again. The call is repeated only when the channel was already
                // faulted, so the delta never left; otherwise the server may have applied it, and
                // sending it again could apply it twice, so the caller is told instead.
                InicializaServer();
                if (!(ex is global::System.ServiceModel.CommunicationObjectFaultedException)) throw new global::System.Runtime.InteropServices.COMException(ex.GetType().FullName + InactivityMessage);
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return result == null ? global::System.DBNull.Value : result;
            }
            catch (global::System.TimeoutException ex)
            {
                // The server may have applied the delta before the timeout, so it is not sent again.
                InicializaServer();
                throw new global::System.Runtime.InteropServices.COMException(ex.GetType().FullName + InactivityMessage);
            }
            catch (global::System.Exception exception)
            {
                // Catches only errors from the first call. Exceptions thrown inside the earlier
                // catch blocks, such as InicializaServer's COMException or a failed retry, pass
                // through unchanged. The message is the full type name directly followed by the
                // error text, with no separator.
                throw new global::System.Runtime.InteropServices.COMException(exception.GetType().FullName + exception.Message);
            }
        }

        /// <summary>
        /// Shapes the COM arguments into what the contract needs. It then reconnects and retries
        /// once on both connection errors and timeouts, and a failure in that retry propagates
        /// unwrapped.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // A null CommandText is sent as an empty string.
            if (CommandText == null) CommandText = "";

            // Examples: DBNull becomes "" here and then the one-element array {""}; a single value
            // 5 becomes {5}; an object[] is passed through as is.
            if (Params is global::System.DBNull) Params = "";

            object[] paramArray;
            if (Params is object[]) paramArray = (object[])Params;

            else
            {
                paramArray = new object[1];
                paramArray[0] = Params;
            }

            try
            {
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref paramArray, ref OwnerData);
                // The server's output parameters come back through paramArray.
                Params = paramArray;
                return result;
            }
            catch (global::System.ServiceModel.FaultException faultexception)
            {
                throw new global::System.Runtime.InteropServices.COMException(faultexception.Message);
            }
            catch (global::System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref paramArray, ref OwnerData);
                // The retry also replaces Params with the array, so a caller that passed a single
                // value gets an array back.
                Params = paramArray;
                return result;
            }
            catch (global::System.TimeoutException)
            {
                // Unlike AS_ApplyUpdates, a timeout here also reconnects and sends the request a
                // second time.
                InicializaServer();
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref paramArray, ref OwnerData);
                Params = paramArray;
                return result;
            }
            catch (global::System.Exception exception)
            {
                throw new global::System.Runtime.InteropServices.COMException(exception.GetType().FullName + exception.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] dataRequest;

            // The cast sits outside the try, so a Data that is neither DBNull nor an object[]
            // throws InvalidCastException straight to the caller. DBNull becomes {""}.
            if (!(Data is global::System.DBNull)) dataRequest = (object[])Data;

            else
            {
                dataRequest = new object[1];
                dataRequest[0] = "";
            }

            try
            {
                return this.com.AS_DataRequest(ProviderName, dataRequest);
            }
            catch (global::System.ServiceModel.FaultException faultexception)
            {
                throw new global::System.Runtime.InteropServices.COMException(faultexception.Message);
            }
            catch (global::System.ServiceModel.CommunicationException)
            {
                // The channel is rebuilt and the login replayed first. If that login fails, its
                // COMException is thrown and the request is not sent again.
                InicializaServer();
                return this.com.AS_DataRequest(ProviderName, dataRequest);
            }
            catch (global::System.TimeoutException ex)
            {
                // The COM message is the exception type name followed by the fixed inactivity text
                // in InactivityMessage, not the timeout's own text.
                throw new global::System.Runtime.InteropServices.COMException(ex.GetType().FullName + InactivityMessage);
            }
            catch (global::System.Exception exception)
            {
                throw new global::System.Runtime.InteropServices.COMException(exception.GetType().FullName + exception.Message);
            }
        }
        /// <summary>
        /// Retries once after reconnecting on a connection failure. On a timeout it only reports
        /// the inactivity message and keeps the current channel.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return this.com.AS_GetProviderNames();
            }
            catch (global::System.ServiceModel.FaultException faultexception)
            {
                throw new global::System.Runtime.InteropServices.COMException(faultexception.Message);
            }
            catch (global::System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return this.com.AS_GetProviderNames();
            }
            catch (global::System.TimeoutException ex)
            {
                throw new global::System.Runtime.InteropServices.COMException(ex.GetType().FullName + InactivityMessage);
            }
            catch (global::System.Exception exception)
            {
                throw new global::System.Runtime.InteropServices.COMException(exception.GetType().FullName + exception.Message);
            }
        }
        /// <summary>
        /// Same retry pattern as AS_GetProviderNames. OwnerData is passed by reference to both
        /// attempts.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return this.com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (global::System.ServiceModel.FaultException faultexception)
            {
                throw new global::System.Runtime.InteropServices.COMException(faultexception.Message);
            }
            catch (global::System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return this.com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (global::System.TimeoutException ex)
            {
                throw new global::System.Runtime.InteropServices.COMException(ex.GetType().FullName + InactivityMessage);
            }
            catch (global::System.Exception exception)
            {
                throw new global::System.Runtime.InteropServices.COMException(exception.GetType().FullName + exception.Message);
            }
        }
        /// <summary>
        /// Same retry pattern as AS_GetProviderNames. Row and RequestType are sent unchanged on the
        /// retry.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (global::System.ServiceModel.FaultException faultexception)
            {
                throw new global::System.Runtime.InteropServices.COMException(faultexception.Message);
            }
            catch (global::System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (global::System.TimeoutException ex)
            {
                throw new global::System.Runtime.InteropServices.COMException(ex.GetType().FullName + InactivityMessage);
            }
            catch (global::System.Exception exception)
            {
                throw new global::System.Runtime.InteropServices.COMException(exception.GetType().FullName + exception.Message);
            }
        }

        /// <summary>
        /// Never reconnects or retries. A connection failure is passed on with its own message, and
        /// the current channel is kept until another method rebuilds it.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                this.com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (global::System.ServiceModel.FaultException faultexception)
            {
                throw new global::System.Runtime.InteropServices.COMException(faultexception.Message);
            }
            catch (global::System.ServiceModel.CommunicationException ex)
            {
                throw new global::System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (global::System.TimeoutException ex)
            {
                throw new global::System.Runtime.InteropServices.COMException(ex.GetType().FullName + InactivityMessage);
            }
            catch (global::System.Exception exception)
            {
                throw new global::System.Runtime.InteropServices.COMException(exception.GetType().FullName + exception.Message);
            }
        }

        /// <summary>
        /// Returns the service's result code. On a connection failure or timeout it reports through
        /// its outputs instead of throwing: result 0, p_data_out a boxed 0 rather than an array,
        /// and p_txtError the exception message. InicializaServer checks for that boxed 0 to detect
        /// a replay that could not connect.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Stored before the call, so InicializaServer replays exactly this input. The
                // replay passes the field back in, so it stays unchanged.
                g_data_in = p_data_in;
                object[] array = (object[])p_data_in;
                int resultCode = com.ProgramLogin(array, out object[] dataOut, out p_txtError);
                p_data_out = dataOut;
                return resultCode;
            }
            catch (global::System.ServiceModel.FaultException faultexception)
            {
                throw new global::System.Runtime.InteropServices.COMException(faultexception.Message);
            }
            catch (global::System.ServiceModel.CommunicationException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (global::System.TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (global::System.Exception exception)
            {
                // Other errors keep only their message, without the type name most other methods
                // put in front.
                throw new global::System.Runtime.InteropServices.COMException(exception.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] array;
            // DBNull becomes the one-element array {""}. Any other value is cast outside the try,
            // so a non-array throws InvalidCastException unwrapped.
            if (pDataIN is global::System.DBNull)
            {
                array = new object[1];
                array[0] = "";
            }
            else
            {
                array = (object[])pDataIN;
            }

            try
            {
                int resultCode = com.Generic(array, out object[] dataOut);
                pDataOUT = dataOut;
                return resultCode;
            }
            catch (global::System.ServiceModel.FaultException faultexception)
            {
                throw new global::System.Runtime.InteropServices.COMException(faultexception.Message);
            }
            catch (global::System.ServiceModel.CommunicationException ex)
            {
                // No reconnect or retry. Connection errors and timeouts both give the type name
                // followed directly by the inactivity message.
                throw new global::System.Runtime.InteropServices.COMException(ex.GetType().FullName + InactivityMessage);
            }
            catch (global::System.TimeoutException ex)
            {
                throw new global::System.Runtime.InteropServices.COMException(ex.GetType().FullName + InactivityMessage);
            }
            catch (global::System.Exception exception)
            {
                throw new global::System.Runtime.InteropServices.COMException(exception.GetType().FullName + exception.Message);
            }
        }

        /// <summary>
        /// No failure here leads to a reconnect. From this method on, the messages put two spaces
        /// between the type name and the text.
        /// </summary>
        public global::System.DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (global::System.ServiceModel.FaultException faultexception)
            {
                throw new global::System.Runtime.InteropServices.COMException(faultexception.Message);
            }
            catch (global::System.ServiceModel.CommunicationException ex)
            {
                throw new global::System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
            catch (global::System.TimeoutException ex)
            {
                throw new global::System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
            catch (global::System.Exception exception)
            {
                throw new global::System.Runtime.InteropServices.COMException(exception.GetType().FullName + "  " + exception.Message);
            }
        }

        /// <summary>
        /// Sends the code with the same error mapping as BuscarFechaServidor. A connection failure
        /// is reported, not retried.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (global::System.ServiceModel.FaultException faultexception)
            {
                throw new global::System.Runtime.InteropServices.COMException(faultexception.Message);
            }
            catch (global::System.ServiceModel.CommunicationException ex)
            {
                throw new global::System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
            catch (global::System.TimeoutException ex)
            {
                throw new global::System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
            catch (global::System.Exception exception)
            {
                throw new global::System.Runtime.InteropServices.COMException(exception.GetType().FullName + "  " + exception.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // The cast is inside the try, so a non-array pArrPrograma is reported as a
                // COMException naming InvalidCastException.
                object[] array = (object[])pArrPrograma;
                com.BuscarPathProgramaArreglo(array, pStParams, pStTipUsua, pStCodUsua, out object[] dataOut);
                pDataOUT = dataOut;
            }
            catch (global::System.ServiceModel.FaultException faultexception)
            {
                throw new global::System.Runtime.InteropServices.COMException(faultexception.Message);
            }
            catch (global::System.ServiceModel.CommunicationException ex)
            {
                throw new global::System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
            catch (global::System.TimeoutException ex)
            {
                throw new global::System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
            catch (global::System.Exception exception)
            {
                throw new global::System.Runtime.InteropServices.COMException(exception.GetType().FullName + "  " + exception.Message);
            }
        }

        /// <summary>
        /// Casts inside the try and returns the service's code unchanged. No failure reconnects.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] array = (object[])pDataIN;
                return com.GenerarRMT(array);
            }
            catch (global::System.ServiceModel.FaultException faultexception)
            {
                throw new global::System.Runtime.InteropServices.COMException(faultexception.Message);
            }
            catch (global::System.ServiceModel.CommunicationException ex)
            {
                throw new global::System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
            catch (global::System.TimeoutException ex)
            {
                throw new global::System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
            catch (global::System.Exception exception)
            {
                throw new global::System.Runtime.InteropServices.COMException(exception.GetType().FullName + "  " + exception.Message);
            }
        }

        /// <summary>
        /// Sends the array without a result and without retry. Every failure surfaces as a
        /// COMException.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] array = (object[])pDataIN;
                com.AsignaEmpresa(array);
            }
            catch (global::System.ServiceModel.FaultException faultexception)
            {
                throw new global::System.Runtime.InteropServices.COMException(faultexception.Message);
            }
            catch (global::System.ServiceModel.CommunicationException ex)
            {
                throw new global::System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
            catch (global::System.TimeoutException ex)
            {
                throw new global::System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
            catch (global::System.Exception exception)
            {
                throw new global::System.Runtime.InteropServices.COMException(exception.GetType().FullName + "  " + exception.Message);
            }
        }

        /// <summary>
        /// Retries once after reconnecting, only when the channel had already failed before the
        /// call, because a statement that changes data and reached the server must not run twice.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            object[] array;

            try
            {
                // Cast inside the try, so a non-array pDataIN gives a COMException naming
                // InvalidCastException.
                array = (object[])pDataIN;
                int resultCode = this.com.EjecutarSQL(array, out object[] dataOut, out pStError);
                pDataOUT = dataOut;
                return resultCode;
            }
            catch (global::System.ServiceModel.FaultException faultexception)
            {
                throw new global::System.Runtime.InteropServices.COMException(faultexception.Message);
            }
            catch (global::System.ServiceModel.CommunicationException ex)
            {
                InicializaServer();
                // Sent again only when the channel was already faulted, so the statement never left;
                // otherwise it may have run, and the caller is told instead.
                if (!(ex is global::System.ServiceModel.CommunicationObjectFaultedException)) throw new global::System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + InactivityMessage);
                // Cast again because array is not definitely assigned inside a catch block.
                array = (object[])pDataIN;
                int resultCode = this.com.EjecutarSQL(array, out object[] dataOut, out pStError);
                pDataOUT = dataOut;
                return resultCode;
            }
            catch (global::System.TimeoutException ex)
            {
                // The statement may have run before the timeout, so it is not sent again.
                InicializaServer();
                throw new global::System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
            catch (global::System.Exception exception)
            {
                throw new global::System.Runtime.InteropServices.COMException(exception.GetType().FullName + "  " + exception.Message);
            }
        }

        /// <summary>
        /// Reports connection failures and timeouts through its outputs as ProgramLogin does:
        /// result 0, a boxed 0 in pDataOut and the exception message in pStError. It does not
        /// reconnect.
        /// </summary>
        public int Procesar(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] array = (object[])pDataIn;
                int resultCode = com.Procesar(array, out object[] dataOut, out pStError);
                pDataOut = dataOut;
                return resultCode;
            }
            catch (global::System.ServiceModel.FaultException faultexception)
            {
                throw new global::System.Runtime.InteropServices.COMException(faultexception.Message);
            }
            catch (global::System.ServiceModel.CommunicationException ex)
            {
                pDataOut = 0;
                pStError = ex.Message;
                return 0;
            }
            catch (global::System.TimeoutException ex)
            {
                pDataOut = 0;
                pStError = ex.Message;
                return 0;
            }
            catch (global::System.Exception exception)
            {
                throw new global::System.Runtime.InteropServices.COMException(exception.GetType().FullName + "  " + exception.Message);
            }
        }

        /// <summary>
        /// Reconnects and retries once on both connection failures and timeouts, like
        /// AS_GetRecords. Exceptions from the retry, or from InicializaServer, are not caught here.
        /// </summary>
        public int Progreso(object pDataIn, out object pDataOut, out string pStError)
        {
            object[] array;

            try
            {
                array = (object[])pDataIn;
                int resultCode = this.com.Progreso(array, out object[] dataOut, out pStError);
                pDataOut = dataOut;
                return resultCode;
            }
            catch (global::System.ServiceModel.FaultException faultexception)
            {
                throw new global::System.Runtime.InteropServices.COMException(faultexception.Message);
            }
            catch (global::System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                // Cast again because array is not definitely assigned inside a catch block.
                array = (object[])pDataIn;
                int resultCode = this.com.Progreso(array, out object[] dataOut, out pStError);
                pDataOut = dataOut;
                return resultCode;
            }
            catch (global::System.TimeoutException)
            {
                InicializaServer();
                array = (object[])pDataIn;
                int resultCode = this.com.Progreso(array, out object[] dataOut, out pStError);
                pDataOut = dataOut;
                return resultCode;
            }
            catch (global::System.Exception exception)
            {
                throw new global::System.Runtime.InteropServices.COMException(exception.GetType().FullName + "  " + exception.Message);
            }
        }

        /// <summary>
        /// Fixed user-facing text placed after the exception type name in timeout and
        /// connection-failure messages.
        /// </summary>
        private string InactivityMessage = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// Leaves com null, so Set_Appserver must be called before any service call.
        /// </summary>
        public KNmCtpli()
        {
        }

        /// <summary>
        /// Rebuilds the channel, then logs in again with the stored login data. This relies on
        /// Set_Appserver and ProgramLogin having both been called earlier.
        /// </summary>
        private void InicializaServer()
        {
            // Set_Appserver stores the same values again and aborts the old channel before the
            // login goes over the new one.
            Set_Appserver(g_hostAndPort, g_serviceName);
            // Passing the fields as out arguments overwrites g_data_out and g_Txterror with the
            // new login's results. A connection failure returns 0 too, with the boxed 0 in place
            // of the data array, and must stop the retry as well.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1 || g_data_out is int)
            {
                // This is thrown from inside the caller's catch block, so no sibling catch handles
                // it and the original call is not retried. When the replay could not connect, the
                // message is that connection exception's text.
                throw new global::System.Runtime.InteropServices.COMException(g_Txterror);
            }
        }

        public void Set_Appserver(string hostAndPort, string serviceName)
        {
            g_hostAndPort = hostAndPort;
            g_serviceName = serviceName;
            // On the first call com is null, so the cast gives null and nothing is aborted.
            global::System.ServiceModel.IClientChannel previous = (global::System.ServiceModel.IClientChannel)com;
            // The new channel is built before the old one is aborted. If building throws, com
            // keeps the previous channel, though the stored address and name have already changed.
            com = new global::KactusDiscovery.ServiceWrapper<global::KNmCtpliBD.ServiceReference.IBridgeContract>(hostAndPort, serviceName).Channel;
            // The replaced channel is aborted so that its connection is released; it is often
            // faulted, and Close would throw on it.
            if (previous != null) previous.Abort();
        }

        /// <summary>
        /// Safe to call before Set_Appserver: a null channel is skipped. com is not cleared
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                global::System.ServiceModel.IClientChannel channel = (global::System.ServiceModel.IClientChannel)com;
                // Close on a faulted channel throws, so a faulted channel is aborted instead.
                if (channel.State == global::System.ServiceModel.CommunicationState.Faulted)
                {
                    channel.Abort();
                    return;
                }
                // Close ends the session gracefully and can itself throw a communication or
                // timeout error, which is not caught here.
                channel.Close();
            }
        }
    }
}

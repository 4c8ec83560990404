// Stand-in for the application server's service: each answer is computed from what the call
// received on this connection, so a test can tell what crossed the channel.
namespace AppServer
{
    /// <summary>
    /// One instance a connection. Every operation but ProgramLogin needs the connection to be
    /// logged in, which is what makes a reconnect replay the stored login.
    /// </summary>
    public class BridgeService : global::KNmCtpliBD.ServiceReference.IBridgeContract
    {
        private string user;
        private readonly global::System.Collections.Generic.List<string> providerNames = new global::System.Collections.Generic.List<string>();

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            if (pDataIN != null && pDataIN.Length > 1 && !string.IsNullOrEmpty(pDataIN[0] as string) && !string.IsNullOrEmpty(pDataIN[1] as string))
            {
                user = (string)pDataIN[0];
                pDataOUT = new object[] { user };
                pStError = "";
                return 0;
            }
            pDataOUT = new object[0];
            pStError = "Usuario o clave inválidos";
            return 1;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            RequireLogin(ProviderName);
            Print("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            RequireLogin(ProviderName);
            RecsOut = Params.Length;
            return new object[] { ProviderName, CommandText, Params };
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            RequireLogin(ProviderName);
            return Data;
        }

        /// <summary>
        /// One string, because the contract declares no known type here and an array can't travel.
        /// </summary>
        public object AS_GetProviderNames()
        {
            RequireLogin(null);
            return string.Join(",", providerNames);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            RequireLogin(ProviderName);
            return ProviderName;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            RequireLogin(ProviderName);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            RequireLogin(ProviderName);
            Print("AS_Execute", ProviderName, CommandText, Params, OwnerData);
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            return Echo(pDataIN, out pDataOUT, out _);
        }

        public global::System.DateTime BuscarFechaServidor()
        {
            RequireLogin(null);
            return global::System.DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            RequireLogin(null);
            Print("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            RequireLogin(null);
            pDataOUT = new object[pArrPrograma.Length + 3];
            pArrPrograma.CopyTo(pDataOUT, 0);
            pDataOUT[pArrPrograma.Length] = pStParams;
            pDataOUT[pArrPrograma.Length + 1] = pStTipUsua;
            pDataOUT[pArrPrograma.Length + 2] = pStCodUsua;
        }

        public int GenerarRMT(object[] pDataIN)
        {
            RequireLogin(null);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            RequireLogin(null);
            Print("AsignaEmpresa", (object)pDataIN);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            return Echo(pDataIN, out pDataOUT, out pStError);
        }

        public int Procesar(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            return Echo(pDataIn, out pDataOut, out pStError);
        }

        public int Progreso(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            return Echo(pDataIn, out pDataOut, out pStError);
        }

        private int Echo(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            RequireLogin(null);
            pDataOUT = pDataIN;
            pStError = "";
            return pDataIN.Length;
        }

        /// <summary>
        /// Refuses a connection that is not logged in, and remembers each provider name once.
        /// </summary>
        private void RequireLogin(string providerName)
        {
            if (user == null) throw new global::System.ServiceModel.FaultException("Sesión no iniciada");
            if (providerName != null && !providerNames.Contains(providerName)) providerNames.Add(providerName);
        }

        private static void Print(string operation, params object[] received)
        {
            global::System.Console.WriteLine(operation + ": " + Show(received));
        }

        private static string Show(object value)
        {
            object[] items = value as object[];
            return items == null ? global::System.Convert.ToString(value) : "{" + string.Join(", ", global::System.Array.ConvertAll(items, Show)) + "}";
        }
    }
}

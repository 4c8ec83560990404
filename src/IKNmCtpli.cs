/*
 * Declares the COM-visible contract, under a fixed interface GUID, for the operations besides
 * IAppServer that KNmCtpli forwards to the remote service. COM clients bind by that GUID and by
 * member order.
 */
namespace KNmCtpliBD
{
    [global::System.Runtime.InteropServices.ComVisible(true)]
    [global::System.Runtime.InteropServices.Guid("5B41E429-8B08-4C31-B5CE-CCB433372BC1")]
    public interface IKNmCtpli
    {
        void Set_Appserver(string hostAndPort, string serviceName);

        /// <summary>
        /// The input given here is kept by KNmCtpli and sent again whenever it reconnects, so this
        /// must run before calls that can reconnect.
        /// </summary>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);

        int Generic(object pDataIN, out object pDataOUT);

        global::System.DateTime BuscarFechaServidor();

        void ActualizarSalidas(string pStCodProg);

        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(object pDataIN);

        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

        int Procesar(object pDataIn, out object pDataOut, out string pStError);

        int Progreso(object pDataIn, out object pDataOut, out string pStError);
    }
}

/*
 * Defines the service contract behind KNmCtpli's channel. Each operation mirrors a KNmCtpli
 * method, with object[] where the COM side uses plain object variants. The contract requires
 * sessions, so all calls on one channel share one session. A channel built by Set_Appserver starts
 * a new session, and InicializaServer logs in again right after building one.
 */
namespace KNmCtpliBD.ServiceReference
{
    /// <summary>
    /// ConfigurationName is the name the client endpoint configuration refers to, so renaming the
    /// interface does not change which endpoint entry applies. Namespace must match the server's.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(Namespace = "http://kactus", ConfigurationName = "ServiceReference.IKNmCtpliWCF", SessionMode = global::System.ServiceModel.SessionMode.Required)]
    public interface IBridgeContract
    {

        /// <summary>
        /// Actions are set explicitly and must match the server's exactly. Method and parameter
        /// names still name the request and response elements, so they must stay as they are.
        /// ServiceKnownType(object[]) lets parameters typed object, such as Delta and OwnerData,
        /// carry arrays the serializer would otherwise reject.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmCtpliWCF/AS_ApplyUpdates", ReplyAction = "http://kactus/IKNmCtpliWCF/AS_ApplyUpdatesResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);

        /// <summary>
        /// Params travels both ways: the array sent in comes back replaced by the server's, and
        /// KNmCtpli copies it into the caller's Params.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmCtpliWCF/AS_GetRecords", ReplyAction = "http://kactus/IKNmCtpliWCF/AS_GetRecordsResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);

        [global::System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmCtpliWCF/AS_DataRequest", ReplyAction = "http://kactus/IKNmCtpliWCF/AS_DataRequestResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);

        /// <summary>
        /// No known types are declared here, so the object result can only be of a type the
        /// serializer already recognizes.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmCtpliWCF/AS_GetProviderNames", ReplyAction = "http://kactus/IKNmCtpliWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();

        [global::System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmCtpliWCF/AS_GetParams", ReplyAction = "http://kactus/IKNmCtpliWCF/AS_GetParamsResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);

        [global::System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmCtpliWCF/AS_RowRequest", ReplyAction = "http://kactus/IKNmCtpliWCF/AS_RowRequestResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);

        [global::System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmCtpliWCF/AS_Execute", ReplyAction = "http://kactus/IKNmCtpliWCF/AS_ExecuteResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);

        /// <summary>
        /// This is the request InicializaServer replays on each new session. pDataOUT and pStError
        /// return as output elements of the reply.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmCtpliWCF/ProgramLogin", ReplyAction = "http://kactus/IKNmCtpliWCF/ProgramLoginResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);

        [global::System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmCtpliWCF/Generic", ReplyAction = "http://kactus/IKNmCtpliWCF/GenericResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);

        /// <summary>
        /// Returns a plain DateTime, so it needs no known types.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmCtpliWCF/BuscarFechaServidor", ReplyAction = "http://kactus/IKNmCtpliWCF/BuscarFechaServidorResponse")]
        global::System.DateTime BuscarFechaServidor();

        [global::System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmCtpliWCF/ActualizarSalidas", ReplyAction = "http://kactus/IKNmCtpliWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);

        [global::System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmCtpliWCF/BuscarPathProgramaArreglo", ReplyAction = "http://kactus/IKNmCtpliWCF/BuscarPathProgramaArregloResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);

        [global::System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmCtpliWCF/GenerarRMT", ReplyAction = "http://kactus/IKNmCtpliWCF/GenerarRMTResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);

        [global::System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmCtpliWCF/AsignaEmpresa", ReplyAction = "http://kactus/IKNmCtpliWCF/AsignaEmpresaResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);

        /// <summary>
        /// EjecutarSQL, Procesar and Progreso share one shape: an array in, an array and error text
        /// out, and an int result code that KNmCtpli passes straight to its caller.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmCtpliWCF/EjecutarSQL", ReplyAction = "http://kactus/IKNmCtpliWCF/EjecutarSQLResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);

        [global::System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmCtpliWCF/Procesar", ReplyAction = "http://kactus/IKNmCtpliWCF/ProcesarResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int Procesar(object[] pDataIn, out object[] pDataOut, out string pStError);

        [global::System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmCtpliWCF/Progreso", ReplyAction = "http://kactus/IKNmCtpliWCF/ProgresoResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int Progreso(object[] pDataIn, out object[] pDataOut, out string pStError);
    }
}

/*
 * Runs each member of a KNmCtpli bridge once against an application server and prints what every
 * call hands back. The bridge is pointed at host:port with the service name KNmCtpliWCF. It must
 * log in before the other calls, which all go through that same logged-in bridge, and a login
 * error ends the run. The owner object passes by reference from one provider call to the next, so
 * whatever a call leaves in it is what the following call sends.
 */
namespace Example
{
    /// <summary>
    /// Does what the COM client program does: sets the application server, logs in, then calls
    /// each member once and prints what came back.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Arguments: host:port (localhost:8808 when absent), user, password.
        /// </summary>
        public static void Main(string[] args)
        {
            global::KNmCtpliBD.KNmCtpli bridge = new global::KNmCtpliBD.KNmCtpli();
            bridge.Set_Appserver(args.Length > 0 ? args[0] : "localhost:8808", "KNmCtpliWCF");
            // Missing arguments become empty strings, so with no user given the login goes out as
            // {"", ""}.
            int login = bridge.ProgramLogin(new object[] { args.Length > 1 ? args[1] : "", args.Length > 2 ? args[2] : "" }, out object loginOut, out string error);
            global::System.Console.WriteLine("ProgramLogin: " + login + " " + Show(loginOut) + " " + error);
            // Success is judged by the error text, not the returned code, because the tests expect
            // an unreachable server to give code 0 with the connection error in this text.
            if (error != "") return;

            object owner = "dueño";
            object recordParams = new object[] { "p1", 5 };
            object records = bridge.AS_GetRecords("Clientes", -1, out int recsOut, 0, "select * from clientes", ref recordParams, ref owner);
            global::System.Console.WriteLine("AS_GetRecords: " + Show(records) + " RecsOut=" + recsOut);
            object updates = bridge.AS_ApplyUpdates("Clientes", new object[] { "delta", 1 }, 0, out int errorCount, ref owner);
            global::System.Console.WriteLine("AS_ApplyUpdates: " + Show(updates) + " ErrorCount=" + errorCount);
            global::System.Console.WriteLine("AS_GetParams: " + Show(bridge.AS_GetParams("Empleados", ref owner)));
            global::System.Console.WriteLine("AS_RowRequest: " + Show(bridge.AS_RowRequest("Clientes", new object[] { "fila", 2 }, 0, ref owner)));
            global::System.Console.WriteLine("AS_DataRequest: " + Show(bridge.AS_DataRequest("Clientes", new object[] { "dato", 3 })));
            object executeParams = new object[] { "p1", 4 };
            bridge.AS_Execute("Clientes", "update clientes set activo = 1", ref executeParams, ref owner);
            global::System.Console.WriteLine("AS_Execute: " + Show(executeParams));
            global::System.Console.WriteLine("AS_GetProviderNames: " + Show(bridge.AS_GetProviderNames()));

            object[] data = new object[] { "uno", 2 };
            // Operands are evaluated left to right, so Generic has filled genericOut before Show
            // reads it; the same holds for the three lines below that reuse error.
            global::System.Console.WriteLine("Generic: " + bridge.Generic(data, out object genericOut) + " " + Show(genericOut));
            global::System.Console.WriteLine("BuscarFechaServidor: " + bridge.BuscarFechaServidor());
            bridge.ActualizarSalidas("PRG01");
            global::System.Console.WriteLine("ActualizarSalidas: PRG01");
            bridge.BuscarPathProgramaArreglo(new object[] { "PRG01", "PRG02" }, "params", "A", "U01", out object pathOut);
            global::System.Console.WriteLine("BuscarPathProgramaArreglo: " + Show(pathOut));
            global::System.Console.WriteLine("GenerarRMT: " + bridge.GenerarRMT(data));
            bridge.AsignaEmpresa(new object[] { "EMP01", "Empresa" });
            global::System.Console.WriteLine("AsignaEmpresa: EMP01");
            global::System.Console.WriteLine("EjecutarSQL: " + bridge.EjecutarSQL(data, out object sqlOut, out error) + " " + Show(sqlOut) + " " + error);
            global::System.Console.WriteLine("Procesar: " + bridge.Procesar(data, out object processOut, out error) + " " + Show(processOut) + " " + error);
            global::System.Console.WriteLine("Progreso: " + bridge.Progreso(data, out object progressOut, out error) + " " + Show(progressOut) + " " + error);
            bridge.Dispose();
        }

        private static string Show(object value)
        {
            // Recursive, so {"p1", 5} prints as {p1, 5} and {"a", {"b"}} as {a, {b}}; a null value
            // prints as an empty string.
            object[] items = value as object[];
            return items == null ? global::System.Convert.ToString(value) : "{" + string.Join(", ", global::System.Array.ConvertAll(items, Show)) + "}";
        }
    }
}

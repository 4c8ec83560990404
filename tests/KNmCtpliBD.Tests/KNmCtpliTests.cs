namespace KNmCtpliBD.Tests
{
    /// <summary>
    /// Calls KNmCtpli as the COM client program does, against the stand-in application server,
    /// and checks what reaches the caller.
    /// </summary>
    public class KNmCtpliTests : global::Xunit.IClassFixture<global::KNmCtpliBD.Tests.ServerFixture>
    {
        /// <summary>
        /// Text expected in the COMException when a call fails because a restart dropped its
        /// connection and the member does not send it again.
        /// </summary>
        private const string Inactivity = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        private readonly int port;

        public KNmCtpliTests(global::KNmCtpliBD.Tests.ServerFixture fixture)
        {
            // Read once, which is enough because the shared server is never restarted and so keeps
            // its port.
            port = fixture.Server.Port;
        }

        private static global::KNmCtpliBD.KNmCtpli Connect(int port)
        {
            global::KNmCtpliBD.KNmCtpli bridge = new global::KNmCtpliBD.KNmCtpli();
            bridge.Set_Appserver("localhost:" + port, "KNmCtpliWCF");
            return bridge;
        }

        private static global::KNmCtpliBD.KNmCtpli LoggedIn(int port, string password = "secreto")
        {
            global::KNmCtpliBD.KNmCtpli bridge = Connect(port);
            bridge.ProgramLogin(new object[] { "ana", password }, out object dataOut, out string error);
            return bridge;
        }

        private static void Restart(global::AppServer.StandInServer server)
        {
            // Stop closes the listener and every accepted connection, and Start listens again on
            // Port, which still holds the port chosen first, so a bridge's stored address stays
            // valid across the restart.
            server.Stop();
            server.Start();
        }

        /// <summary>
        /// For the tests that stop the server, so that the shared one stays up.
        /// </summary>
        private static void OnOwnServer(global::System.Action<global::AppServer.StandInServer> test)
        {
            // Port 0 makes the system pick a free port, which Start then records in Port for the
            // test to connect to.
            global::AppServer.StandInServer server = new global::AppServer.StandInServer(0);
            server.Start();
            try
            {
                test(server);
            }
            finally
            {
                // Runs even when an assertion fails, so the private server's port and connections
                // are released.
                server.Stop();
            }
        }

        private static void ThrowsCom(string expected, global::System.Action call)
        {
            // Only checks that the expected text appears somewhere in the message, so other
            // wording around it does not matter.
            global::Xunit.Assert.Contains(expected, global::Xunit.Assert.Throws<global::System.Runtime.InteropServices.COMException>(call).Message);
        }

        /// <summary>
        /// Until Set_Appserver runs the channel is null, and the catch-all handler must turn that
        /// into a COMException rather than let a NullReferenceException reach the COM client.
        /// </summary>
        [global::Xunit.Fact]
        public void CallBeforeSetAppserverIsComException()
        {
            global::KNmCtpliBD.KNmCtpli bridge = new global::KNmCtpliBD.KNmCtpli();

            // No Set_Appserver call has been made, so the bridge has no channel at this point.
            global::Xunit.Assert.Throws<global::System.Runtime.InteropServices.COMException>(() => bridge.BuscarFechaServidor());
        }

        [global::Xunit.Fact]
        public void ProgramLoginReturnsTheUser()
        {
            int result = Connect(port).ProgramLogin(new object[] { "ana", "secreto" }, out object dataOut, out string error);

            global::Xunit.Assert.Equal(0, result);
            global::Xunit.Assert.Equal(new object[] { "ana" }, (object[])dataOut);
            global::Xunit.Assert.Equal("", error);
        }

        [global::Xunit.Fact]
        public void AS_GetRecordsSendsItsArguments()
        {
            object parameters = new object[] { "p1", 5 };
            object owner = "dueño";

            object records = LoggedIn(port).AS_GetRecords("Clientes", -1, out int recsOut, 0, "select 1", ref parameters, ref owner);

            global::Xunit.Assert.Equal(new object[] { "Clientes", "select 1", new object[] { "p1", 5 } }, (object[])records);
            global::Xunit.Assert.Equal(2, recsOut);
            global::Xunit.Assert.Equal("dueño", owner);
        }

        [global::Xunit.Fact]
        public void AS_ApplyUpdatesHandsBackNullAsDBNull()
        {
            object owner = "dueño";

            object result = LoggedIn(port).AS_ApplyUpdates("Clientes", new object[] { "delta", 1 }, 0, out int errorCount, ref owner);

            global::Xunit.Assert.Same(global::System.DBNull.Value, result);
            global::Xunit.Assert.Equal(0, errorCount);
        }

        [global::Xunit.Fact]
        public void AS_GetProviderNamesListsTheProvidersUsed()
        {
            global::KNmCtpliBD.KNmCtpli bridge = LoggedIn(port);
            object owner = null;

            global::Xunit.Assert.Equal("Empleados", bridge.AS_GetParams("Empleados", ref owner));
            global::Xunit.Assert.Equal(new object[] { "fila", 2 }, (object[])bridge.AS_RowRequest("Clientes", new object[] { "fila", 2 }, 0, ref owner));
            // Each LoggedIn bridge opens its own connection and so gets a fresh BridgeService. Its
            // RequireLogin records provider names in order of first use, so this connection has
            // seen Empleados then Clientes and nothing from other tests.
            global::Xunit.Assert.Equal("Empleados,Clientes", bridge.AS_GetProviderNames());
        }

        [global::Xunit.Fact]
        public void AS_DataRequestReturnsTheServersAnswer()
        {
            global::Xunit.Assert.Equal(new object[] { "dato", 3 }, (object[])LoggedIn(port).AS_DataRequest("Clientes", new object[] { "dato", 3 }));
        }

        [global::Xunit.Fact]
        public void AS_ExecuteHandsBackTheRefParameters()
        {
            object parameters = new object[] { "p1", 4 };
            object owner = "dueño";

            LoggedIn(port).AS_Execute("Clientes", "update clientes", ref parameters, ref owner);

            global::Xunit.Assert.Equal(new object[] { "p1", 4 }, (object[])parameters);
            global::Xunit.Assert.Equal("dueño", owner);
        }

        [global::Xunit.Fact]
        public void DataMembersReturnTheServersAnswer()
        {
            global::KNmCtpliBD.KNmCtpli bridge = LoggedIn(port);
            object[] data = new object[] { "uno", 2 };

            global::Xunit.Assert.Equal(2, bridge.Generic(data, out object genericOut));
            global::Xunit.Assert.Equal(data, (object[])genericOut);
            global::Xunit.Assert.Equal(2, bridge.GenerarRMT(data));
            global::Xunit.Assert.Equal(2, bridge.EjecutarSQL(data, out object sqlOut, out string sqlError));
            global::Xunit.Assert.Equal(data, (object[])sqlOut);
            global::Xunit.Assert.Equal("", sqlError);
            global::Xunit.Assert.Equal(2, bridge.Procesar(data, out object processOut, out string processError));
            global::Xunit.Assert.Equal(data, (object[])processOut);
            global::Xunit.Assert.Equal("", processError);
            global::Xunit.Assert.Equal(2, bridge.Progreso(data, out object progressOut, out string progressError));
            global::Xunit.Assert.Equal(data, (object[])progressOut);
            global::Xunit.Assert.Equal("", progressError);
        }

        [global::Xunit.Fact]
        public void BuscarFechaServidorReturnsTheServersClock()
        {
            global::System.DateTime before = global::System.DateTime.Now;

            global::System.DateTime server = LoggedIn(port).BuscarFechaServidor();

            global::Xunit.Assert.InRange(server, before.AddSeconds(-1), global::System.DateTime.Now.AddSeconds(1));
        }

        [global::Xunit.Fact]
        public void BuscarPathProgramaArregloReturnsProgramsThenUserData()
        {
            LoggedIn(port).BuscarPathProgramaArreglo(new object[] { "PRG01", "PRG02" }, "params", "A", "U01", out object dataOut);

            global::Xunit.Assert.Equal(new object[] { "PRG01", "PRG02", "params", "A", "U01" }, (object[])dataOut);
        }

        /// <summary>
        /// The void members return nothing, so what shows that they reached the server is that
        /// they need its login.
        /// </summary>
        [global::Xunit.Fact]
        public void VoidMembersRunOnlyWhenLoggedIn()
        {
            global::KNmCtpliBD.KNmCtpli bridge = LoggedIn(port);
            bridge.ActualizarSalidas("PRG01");
            bridge.AsignaEmpresa(new object[] { "EMP01", "Empresa" });

            global::KNmCtpliBD.KNmCtpli loggedOut = Connect(port);
            // A bridge that never logged in reaches a BridgeService whose user is null, so
            // RequireLogin raises the fault before the void member does anything.
            ThrowsCom("Sesión no iniciada", () => loggedOut.ActualizarSalidas("PRG01"));
            ThrowsCom("Sesión no iniciada", () => loggedOut.AsignaEmpresa(new object[] { "EMP01", "Empresa" }));
        }

        [global::Xunit.Fact]
        public void DisposeClosesTheChannel()
        {
            global::KNmCtpliBD.KNmCtpli bridge = LoggedIn(port);

            bridge.Dispose();

            // After Dispose the test expects the failure to surface as a COMException whose
            // message names the ObjectDisposedException.
            ThrowsCom("ObjectDisposedException", () => bridge.BuscarFechaServidor());
        }

        [global::Xunit.Fact]
        public void AS_GetRecordsConvertsItsArguments()
        {
            global::KNmCtpliBD.KNmCtpli bridge = LoggedIn(port);
            object owner = null;
            object parameters = global::System.DBNull.Value;

            object[] records = (object[])bridge.AS_GetRecords("Clientes", -1, out int recsOut, 0, null, ref parameters, ref owner);

            global::Xunit.Assert.Equal(new object[] { "Clientes", "", new object[] { "" } }, records);
            // The converted array is also expected back through the ref parameter, replacing the
            // DBNull the caller passed.
            global::Xunit.Assert.Equal(new object[] { "" }, (object[])parameters);
            parameters = 7;
            records = (object[])bridge.AS_GetRecords("Clientes", -1, out recsOut, 0, "select 1", ref parameters, ref owner);
            global::Xunit.Assert.Equal(new object[] { 7 }, (object[])records[2]);
        }

        [global::Xunit.Fact]
        public void DBNullIsSentAsOneEmptyString()
        {
            global::KNmCtpliBD.KNmCtpli bridge = LoggedIn(port);

            global::Xunit.Assert.Equal(new object[] { "" }, (object[])bridge.AS_DataRequest("Clientes", global::System.DBNull.Value));
            global::Xunit.Assert.Equal(1, bridge.Generic(global::System.DBNull.Value, out object dataOut));
            global::Xunit.Assert.Equal(new object[] { "" }, (object[])dataOut);
        }

        [global::Xunit.Fact]
        public void ServerFaultIsComExceptionWithItsText()
        {
            global::KNmCtpliBD.KNmCtpli bridge = Connect(port);
            object owner = null;
            object parameters = "";

            // The bridge never logged in, so each of these calls is refused by RequireLogin,
            // whatever the member's own arguments.
            ThrowsCom("Sesión no iniciada", () => bridge.AS_GetRecords("Clientes", -1, out int recsOut, 0, "", ref parameters, ref owner));
            ThrowsCom("Sesión no iniciada", () => bridge.AS_ApplyUpdates("Clientes", "", 0, out int errorCount, ref owner));
            ThrowsCom("Sesión no iniciada", () => bridge.AS_GetProviderNames());
            ThrowsCom("Sesión no iniciada", () => bridge.AS_Execute("Clientes", "", ref parameters, ref owner));
            ThrowsCom("Sesión no iniciada", () => bridge.BuscarFechaServidor());
            ThrowsCom("Sesión no iniciada", () => bridge.Procesar(new object[] { "x" }, out object dataOut, out string error));
        }

        [global::Xunit.Fact]
        public void RejectedLoginReturnsOneWithTheServersText()
        {
            int result = Connect(port).ProgramLogin(new object[] { "ana", "" }, out object dataOut, out string error);

            global::Xunit.Assert.Equal(1, result);
            global::Xunit.Assert.Empty((object[])dataOut);
            global::Xunit.Assert.Equal("Usuario o clave inválidos", error);
        }

        /// <summary>
        /// Each restart drops the connection, so the next call of a retrying member must open a new
        /// channel and log in again before the server will answer it. AS_ApplyUpdates and
        /// EjecutarSQL may have reached the server before the drop, so they report it instead of
        /// sending the call again, and only their next call goes through the new channel.
        /// </summary>
        [global::Xunit.Fact]
        public void RetryingMembersReconnectAndLogInAgain()
        {
            OnOwnServer(server =>
            {
                global::KNmCtpliBD.KNmCtpli bridge = LoggedIn(server.Port);
                object owner = null;
                object parameters = new object[] { "p1", 5 };
                object[] data = new object[] { "uno", 2 };
                // The restart drops the bridge's connection, so this call is expected to open a
                // new channel, repeat the stored login and then get its answer.
                Restart(server);
                global::Xunit.Assert.Equal("Empleados", bridge.AS_GetParams("Empleados", ref owner));
                Restart(server);
                bridge.AS_GetRecords("Clientes", -1, out int recsOut, 0, "", ref parameters, ref owner);
                // RecsOut of 2 shows that the two parameters reached the new connection intact.
                global::Xunit.Assert.Equal(2, recsOut);
                Restart(server);
                ThrowsCom(Inactivity, () => bridge.AS_ApplyUpdates("Clientes", data, 0, out int lostCount, ref owner));
                global::Xunit.Assert.Same(global::System.DBNull.Value, bridge.AS_ApplyUpdates("Clientes", data, 0, out int errorCount, ref owner));
                Restart(server);
                global::Xunit.Assert.Equal(data, (object[])bridge.AS_DataRequest("Clientes", data));
                Restart(server);
                global::Xunit.Assert.Equal(data, (object[])bridge.AS_RowRequest("Clientes", data, 0, ref owner));
                Restart(server);
                // Provider names are kept per connection, and AS_GetProviderNames records no
                // provider itself, so on the fresh connection after the restart the list is empty.
                global::Xunit.Assert.Equal("", bridge.AS_GetProviderNames());
                Restart(server);
                ThrowsCom(Inactivity, () => bridge.EjecutarSQL(data, out object lostOut, out string lostError));
                global::Xunit.Assert.Equal(2, bridge.EjecutarSQL(data, out object sqlOut, out string sqlError));
                Restart(server);
                // Progreso is expected to retry as the provider calls do, unlike Procesar in the
                // next test.
                global::Xunit.Assert.Equal(2, bridge.Progreso(data, out object progressOut, out string progressError));
            });
        }

        [global::Xunit.Fact]
        public void MembersThatDontRetryReportTheLostConnection()
        {
            OnOwnServer(server =>
            {
                global::KNmCtpliBD.KNmCtpli bridge = LoggedIn(server.Port);
                object[] data = new object[] { "uno", 2 };
                object owner = null;
                object parameters = "";
                Restart(server);
                ThrowsCom(Inactivity, () => bridge.Generic(data, out object genericOut));
                ThrowsCom(Inactivity, () => bridge.BuscarFechaServidor());
                ThrowsCom(Inactivity, () => bridge.ActualizarSalidas("PRG01"));
                ThrowsCom(Inactivity, () => bridge.BuscarPathProgramaArreglo(data, "", "", "", out object pathOut));
                ThrowsCom(Inactivity, () => bridge.GenerarRMT(data));
                ThrowsCom(Inactivity, () => bridge.AsignaEmpresa(data));
                // Only the exception type is checked for AS_Execute, not its text.
                global::Xunit.Assert.Throws<global::System.Runtime.InteropServices.COMException>(() => bridge.AS_Execute("Clientes", "", ref parameters, ref owner));
                // Procesar is expected to report the lost connection through its return code,
                // output and error text rather than by throwing.
                global::Xunit.Assert.Equal(0, bridge.Procesar(data, out object processOut, out string processError));
                global::Xunit.Assert.Equal(0, processOut);
                global::Xunit.Assert.NotEmpty(processError);
                // ProgramLogin fails here even though the server is up again, and reports it
                // through its output and error text in the same way as Procesar.
                global::Xunit.Assert.Equal(0, bridge.ProgramLogin(new object[] { "ana", "secreto" }, out object loginOut, out string loginError));
                global::Xunit.Assert.Equal(0, loginOut);
                global::Xunit.Assert.NotEmpty(loginError);
                // The failures above left the channel faulted, so this delta never left before the
                // reconnect and is sent once on the new channel.
                global::Xunit.Assert.Same(global::System.DBNull.Value, bridge.AS_ApplyUpdates("Clientes", data, 0, out int errorCount, ref owner));
            });
        }

        [global::Xunit.Fact]
        public void RejectedStoredLoginStopsTheRetry()
        {
            OnOwnServer(server =>
            {
                global::KNmCtpliBD.KNmCtpli bridge = LoggedIn(server.Port, "");
                object owner = null;
                Restart(server);
                // The stored empty password is refused when it is replayed, and the test expects
                // that refusal text instead of another reconnect.
                ThrowsCom("Usuario o clave inválidos", () => bridge.AS_GetParams("Empleados", ref owner));
            });
        }

        [global::Xunit.Fact]
        public void NoServerMakesProgramLoginReturnTheConnectionError()
        {
            global::AppServer.StandInServer server = new global::AppServer.StandInServer(0);
            server.Start();
            // Starting and then stopping the server yields a port that was free a moment ago and
            // that nothing listens on; Port keeps its value after Stop.
            server.Stop();

            int result = Connect(server.Port).ProgramLogin(new object[] { "ana", "secreto" }, out object dataOut, out string error);

            // An unreachable server is expected to give code 0 and output 0 rather than an
            // exception, with the endpoint address in the error text.
            global::Xunit.Assert.Equal(0, result);
            global::Xunit.Assert.Equal(0, dataOut);
            global::Xunit.Assert.Contains("net.tcp://localhost:" + server.Port, error);
        }
    }
}

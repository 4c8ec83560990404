namespace KNmCtpliBD.Tests
{
    /// <summary>
    /// Calls KNmCtpli as the COM client program does and checks what reaches the caller.
    /// </summary>
    public class KNmCtpliTests
    {
        /// <summary>
        /// Until Set_Appserver runs the channel is null, and the catch-all handler must turn that
        /// into a COMException rather than let a NullReferenceException reach the COM client.
        /// </summary>
        [global::Xunit.Fact]
        public void CallBeforeSetAppserverIsComException()
        {
            global::KNmCtpliBD.KNmCtpli bridge = new global::KNmCtpliBD.KNmCtpli();

            global::Xunit.Assert.Throws<global::System.Runtime.InteropServices.COMException>(() => bridge.BuscarFechaServidor());
        }
    }
}

/*
 * Reports whether the machine is online using the Windows wininet function
 * InternetGetConnectedState, discarding the connection flags it returns.
 */
using System.Runtime.InteropServices;

namespace Dranefen.General.Networking {
    public static class Connection {
        [DllImport("wininet.dll", CharSet = CharSet.Auto)]
        private static extern bool InternetGetConnectedState(out int conectionDescription, int reservedValue);
    
        public static bool IsConnectedToInternet() {
            int conectionDescription;

            return (InternetGetConnectedState(out conectionDescription, 0));
        }
    }
}

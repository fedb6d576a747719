using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

namespace VALNEVIK.Huxley.Utilities
{
    public static class NetworkUtility
    {
        /// <summary>
        /// True when the server named is this computer: "localhost", ".", "(local)", this
        /// computer's name, a loopback address or one of this computer's own addresses.
        /// </summary>
        public static bool IsLocalConnection(string server)
        {
            if (string.IsNullOrWhiteSpace(server))
            {
                return true;
            }

            var host = server.Split('\\', ',', ':')[0].Trim();
            if (host == "." || host.Equals("localhost", StringComparison.OrdinalIgnoreCase)
                || host.Equals("(local)", StringComparison.OrdinalIgnoreCase)
                || host.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (!IPAddress.TryParse(host, out var address))
            {
                return false;
            }

            return IPAddress.IsLoopback(address) || NetworkInterface.GetAllNetworkInterfaces()
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Any(a => a.Address.Equals(address));
        }
    }
}

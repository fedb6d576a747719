using System.Linq;
using System.Text;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley
{
    /// <summary>
    /// How values are shown. It sits in the program's root namespace, so every screen's
    /// wrappers find it whatever they import.
    /// </summary>
    public static class FormattingUtility
    {
        private const int SerialNumberGroupLength = 4;

        /// <summary>
        /// A serial number as it is stored: the text entered with its white space taken out.
        /// </summary>
        public static string NormaliseSerialNumber(string serialNumber)
        {
            if (serialNumber == null)
            {
                return null;
            }

            return new string(serialNumber.Where(c => !char.IsWhiteSpace(c)).ToArray());
        }

        /// <summary>
        /// A stored serial number as it is shown: groups of four characters separated by single
        /// spaces, for example "123456789012" gives "1234 5678 9012".
        /// </summary>
        public static string FormatNormalisedSerialNumber(string serialNumber)
        {
            var normalised = NormaliseSerialNumber(serialNumber);
            if (string.IsNullOrEmpty(normalised))
            {
                return normalised;
            }

            var formatted = new StringBuilder();
            for (var i = 0; i < normalised.Length; i += SerialNumberGroupLength)
            {
                if (i > 0)
                {
                    formatted.Append(' ');
                }

                formatted.Append(normalised.Substring(i, System.Math.Min(SerialNumberGroupLength, normalised.Length - i)));
            }

            return formatted.ToString();
        }

        /// <summary>
        /// Where a company file is kept, as shown: its path relative to the library, followed by
        /// the server's name when it is on a server, for example "Clearwater.myox on OFFICE".
        /// </summary>
        public static string GetCompanyfileLocationDisplayString(string relativePath, string serverName)
        {
            if (string.IsNullOrEmpty(serverName))
            {
                return relativePath ?? string.Empty;
            }

            return string.Format("{0} on {1}", relativePath ?? string.Empty, serverName);
        }

        /// <summary>
        /// The name a card is listed under: "Name, Name2" for an individual (just Name when there
        /// is no Name2), the company name otherwise.
        /// </summary>
        public static string GetFullCardName(ICardLookup card)
        {
            if (card.IsIndividual)
            {
                return string.IsNullOrEmpty(card.Name2) ? card.Name : card.Name + ", " + card.Name2;
            }
            return card.CompanyName;
        }

        /// <summary>
        /// Splits a server network path of the form "[address:port]\folder\file" into the
        /// server's address, its port (0 when not given) and the path on the server. A path
        /// without a server part is all path.
        /// </summary>
        public static void TokeniseServerNetworkPath(string networkPath, out string address, out int port, out string path)
        {
            address = null;
            port = 0;
            path = networkPath;
            if (string.IsNullOrEmpty(networkPath) || networkPath[0] != '[')
            {
                return;
            }

            var end = networkPath.IndexOf(']');
            if (end < 0)
            {
                return;
            }

            var server = networkPath.Substring(1, end - 1);
            var colon = server.LastIndexOf(':');
            if (colon >= 0 && int.TryParse(server.Substring(colon + 1), out var parsedPort))
            {
                port = parsedPort;
                server = server.Substring(0, colon);
            }

            address = server;
            path = networkPath.Substring(end + 1).TrimStart('\\', '/');
        }
    }
}

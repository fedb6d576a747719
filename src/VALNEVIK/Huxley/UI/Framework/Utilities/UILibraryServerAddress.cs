namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// A library server as the user picks it: its address and locator port.
    /// </summary>
    public class UILibraryServerAddress
    {
        public UILibraryServerAddress(string address, int port)
        {
            Address = address;
            Port = port;
        }

        public string Name { get; set; }

        public string Address { get; set; }

        public int Port { get; set; }
    }
}

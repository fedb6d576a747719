// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core.NetworkCommunication
{
    public delegate void DiagnosticEventHandler(object sender, bool state);
}

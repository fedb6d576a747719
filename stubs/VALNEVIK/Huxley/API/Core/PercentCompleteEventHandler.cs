// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core
{
    public delegate void PercentCompleteEventHandler(object sender, PercentCompleteEventArgs e);
}

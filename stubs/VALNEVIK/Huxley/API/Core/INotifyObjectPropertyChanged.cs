// Business-layer stand-in.
using System.ComponentModel;

namespace VALNEVIK.Huxley.API.Core
{
    /// <summary>
    /// A business object that tells when one of its properties changed.
    /// </summary>
    public interface INotifyObjectPropertyChanged
    {
        event PropertyChangedEventHandler ObjectPropertyChanged;
    }
}

// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface ITransferMoneyEventContainer : IObjectContainer
    {
        ITransferMoneyEvent TransferMoneyEvent { get; set; }
    }
}

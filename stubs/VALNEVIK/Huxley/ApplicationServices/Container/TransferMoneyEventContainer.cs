// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class TransferMoneyEventContainer : ITransferMoneyEventContainer
    {
        public ITransferMoneyEvent TransferMoneyEvent { get; set; }
    }
}

// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.ValueObjects;
namespace VALNEVIK.Huxley.API.Entities
{
    public interface ISupplierPaymentDetails : IBusinessObject
    {
        IBankingDetails BankDetails { get; }
        string Email { get; set; }
        string Fax { get; set; }
        bool PayElectronically { get; set; }
        DocumentAction RemittanceMethod { get; set; }
    }
}

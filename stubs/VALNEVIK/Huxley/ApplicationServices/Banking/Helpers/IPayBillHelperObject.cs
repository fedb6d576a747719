// Business-layer stand-in.
using System;
namespace VALNEVIK.Huxley.ApplicationServices.Banking.Helpers
{
    public interface IPayBillHelperObject
    {
        int? CardId { get; set; }
        int? CategoryId { get; set; }
        DateTime DateOccurred { get; set; }
        int? EventAccountId { get; set; }
        decimal EventAmount { get; set; }
        string EventId { get; set; }
        string Memo { get; set; }
    }
}

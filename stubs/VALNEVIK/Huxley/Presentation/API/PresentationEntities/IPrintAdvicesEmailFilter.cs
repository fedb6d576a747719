// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// Which supplier payments to list for their remittance advices.
    /// </summary>
    public interface IPrintAdvicesEmailFilter
    {
        int? CardId { get; set; }
        string ChequeFromId { get; set; }
        string ChequeToId { get; set; }
        int? CustomListValue1 { get; set; }
        int? CustomListValue2 { get; set; }
        int? CustomListValue3 { get; set; }
        DateTime? FromDate { get; set; }
        DateTime? ToDate { get; set; }
        string Identifiers { get; set; }
        bool SelectUnprintedOnly { get; set; }
        int? PaymentType { get; set; }
    }
}

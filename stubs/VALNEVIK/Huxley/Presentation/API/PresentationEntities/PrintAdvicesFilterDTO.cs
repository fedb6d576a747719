// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public class PrintAdvicesFilterDTO : IPrintAdvicesFilter
    {
        public int? CardId { get; set; }
        public string ChequeFromId { get; set; }
        public string ChequeToId { get; set; }
        public int? CustomListValue1 { get; set; }
        public int? CustomListValue2 { get; set; }
        public int? CustomListValue3 { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public string Identifiers { get; set; }
        public bool SelectUnprintedOnly { get; set; }
        public int PaymentType { get; set; }
    }
}

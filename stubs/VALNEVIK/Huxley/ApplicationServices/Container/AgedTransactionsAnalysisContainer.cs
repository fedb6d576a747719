// Business-layer stand-in.
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using System;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class AgedTransactionsAnalysisContainer : IAgedTransactionsAnalysisContainer
    {
        public int CardId { get; set; }
        public CardType CardType { get; set; }
        public DateTime AsOf { get; set; }
        public decimal Current { get; set; }
        public decimal Days30 { get; set; }
        public decimal Days60 { get; set; }
        public decimal Days90Plus { get; set; }
        public decimal Total => Current + Days30 + Days60 + Days90Plus;
    }
}

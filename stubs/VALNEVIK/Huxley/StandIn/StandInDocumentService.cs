// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Base of the stand-in services of a purchase or sale document: the stored ones by id, new
    /// lines by layout, and the tax on a line at its tax code's rate (collected tax on a sale), on a
    /// foreign document worked out on the line's foreign amount at the document's rate.
    /// </summary>
    public abstract class StandInDocumentService<TDocument, TItemLine, TLine, TMiscellaneousLine, TProfessionalLine, TFreightLine> : StandInService
        where TDocument : class
        where TItemLine : class
        where TLine : class
        where TMiscellaneousLine : class
        where TProfessionalLine : class
        where TFreightLine : class
    {
        private readonly SetType _setType;
        private readonly bool _isCollected;

        protected StandInDocumentService(StandInCompanyFile companyFile, SetType setType, bool isCollected) : base(companyFile)
        {
            _setType = setType;
            _isCollected = isCollected;
        }

        public TDocument GetItemById(int id) => Data.Get<TDocument>(_setType, id);

        public TItemLine GetNewItemLine() => PurchaseEvents.NewLine<TItemLine>();

        public TLine GetNewLine() => PurchaseEvents.NewLine<TLine>();

        public TMiscellaneousLine GetNewMiscellaneousLine() => PurchaseEvents.NewLine<TMiscellaneousLine>();

        public TProfessionalLine GetNewProfessionalLine() => PurchaseEvents.NewLine<TProfessionalLine>();

        public TFreightLine GetNewFreightLine() => PurchaseEvents.NewLine<TFreightLine>();

        public TDocument SetTaxLocally(TDocument document, int lineIndex, ITaxCode taxCode, IDictionary<int, ITaxCode> taxCodes)
        {
            BankingTax.SetTax(Line(document, lineIndex), taxCode, _isCollected, null, Date(document), Record.Get<int?>(document, "ForeignCurrencyId").HasValue ? Record.Get<decimal?>(document, "CurrencyExchangeRate") ?? 1m : (decimal?)null);
            return document;
        }

        public TDocument SetTaxLocally(TDocument document, int lineIndex, ITaxCode taxCode, decimal amount, IDictionary<int, ITaxCode> taxCodes)
        {
            BankingTax.SetTax(Line(document, lineIndex), taxCode, _isCollected, amount, Date(document), Record.Get<int?>(document, "ForeignCurrencyId").HasValue ? Record.Get<decimal?>(document, "CurrencyExchangeRate") ?? 1m : (decimal?)null);
            return document;
        }

        protected static object Line(TDocument document, int lineIndex) => PurchaseEvents.Lines(document).ElementAt(lineIndex);

        protected static DateTime Date(TDocument document) => Record.Get<DateTime>(document, "DateOccurred");
    }
}

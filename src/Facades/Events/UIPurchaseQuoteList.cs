/*
 * Declares a purchase quote list by fixing the generic list base to UIPurchaseQuote items over
 * IPurchaseQuote entities, adding only two pass-through constructors.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Repository;
using VALNEVIK.Huxley.UI.API.Globalization;
using VALNEVIK.Huxley.UI.Framework.Grid;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Resources.Localisation.Globalization.Model.PurchaseQuote;
using VALNEVIK.Huxley.UI.Resources.Localisation.Resources.Framework;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIPurchaseQuoteList : UIEntityList<UIPurchaseQuote, IPurchaseQuote>
    {
        public UIPurchaseQuoteList()
            : base()
        { }

        /// <summary>
        /// Passes the entity sequence unchanged to the base constructor, which handles null or
        /// empty input.
        /// </summary>
        public UIPurchaseQuoteList(IEnumerable<IPurchaseQuote> purchaseQuoteList)
            : base(purchaseQuoteList)
        { }
    }
}

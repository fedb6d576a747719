/*
 * Declares the handler signature for a consolidated tax code change, following the usual sender
 * and event-args pattern.
 */
using VALNEVIK.Huxley.UI.Framework.Exceptions;
using VALNEVIK.Huxley.UI.Framework.Facades;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.TaxCodes
{
    public delegate void UIConsolidatedTaxCodeChangedEventHandler(object sender, UIConsolidatedTaxCodeChangedEventArgs e);
}

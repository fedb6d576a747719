/*
 * Extends the IPrintInvoicesContainer business context with a settable flag, a loader that
 * combines a print filter and an email filter into one container, and a secure-invoicing
 * notification check paired with a dialog-content builder.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities.XMessageBox;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface IPrintInvoicesContext : IUIContainerBusinessContext<IPrintInvoicesContainer>
    {
        bool IsPrintInvoiceEmailContext { get; set; }
        IPrintInvoicesContainer GetPrintInvoicesBothContainer(IInvoiceSummaryFilter printFilter, IInvoiceSummaryFilter emailFilter);

        bool IsSecureInvoicingNotificationEnabled();
        /// <summary>
        /// Returns a three-part tuple of a string, body items and dialog buttons. The supplied
        /// action and day count go into that content.
        /// </summary>
        Tuple<string, List<BodyItem>, List<ModalDialogButton>> BuildSecureInvoicingDialogContent(Action linkAction, int remainedDays);
    }
}

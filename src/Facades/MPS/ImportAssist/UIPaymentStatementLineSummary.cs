/*
 * Typed list of UIPaymentStatementLine wrappers, which UIPaymentStatement builds for
 * PayStatementLineSummary; the constructor that takes a sequence hands the lines to the
 * UIObjectList base.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.MPS.ImportAssist;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.MPS.ImportAssist
{
    public class UIPaymentStatementLineSummary : UIObjectList<UIPaymentStatementLine, IPaymentStatementLine>
    {
        public UIPaymentStatementLineSummary()
        {
        }

        public UIPaymentStatementLineSummary(IEnumerable<IPaymentStatementLine> paymentStatementLines) : base(paymentStatementLines)
        {
        }
    }
}

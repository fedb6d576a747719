/*
 * List of UIBankDepositAdjustments wrappers over IBankDepositAdjustments items; the empty
 * constructor starts a blank list and the other hands the source items to the base list class.
 */
using VALNEVIK.Huxley.ApplicationServices.Banking.Helpers;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System.Collections.Generic;


namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    public class UIBankDepositAdjustmentsList : UIObjectList<UIBankDepositAdjustments, IBankDepositAdjustments>
    {
        public UIBankDepositAdjustmentsList()
        {
        }

        public UIBankDepositAdjustmentsList(IEnumerable<IBankDepositAdjustments> bankDepositAdjustmentsList)
            : base(bankDepositAdjustmentsList)
        {
        }
    }
}

/*
 * List of UITransferMoney wrappers over transfer events. One constructor starts empty and the
 * other hands the given events to the UIEntityList base constructor.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
    public class UITransferMoneyList : UIEntityList<UITransferMoney, ITransferMoneyEvent>
    {
        public UITransferMoneyList()
        {
        }

        public UITransferMoneyList(IEnumerable<ITransferMoneyEvent> transferMoneyList)
            : base(transferMoneyList)
        {
        }
    }
}

using System.Collections.Generic;
using System.ComponentModel;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
    public class UIAccountList : UIEntityList<UIAccount, IAccount>
    {
        public UIAccountList()
        {
        }

        public UIAccountList(IEnumerable<IAccount> accountList)
            : base(accountList)
        {
        }

        #region Public Methods

        /// <summary>
        /// Causes UIAccount objects that store the Name of their linked account to
        /// refresh cached linked account names in case they have changed from another
        /// feature, such as editing the Name of an account in the chart of accounts
        /// while an Accounts Card is open.
        /// 
        /// An ItemChanged list change is raised for every account whose linked
        /// account was reset.
        /// </summary>
        public void RefreshLinkedAccounts()
        {
            // Iterates the list itself, so a handler that adds or removes items while an
            // ItemChanged event is raised would break the enumeration.
            foreach (UIAccount thisAccount in this)
            {
                if (thisAccount.ResetLinkedAccount())
                {
                    // IndexOf is taken at raise time, so the index matches the item's current
                    // position in the list.
                    this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, IndexOf(thisAccount)));
                }
            }
        }

        #endregion
    }
}

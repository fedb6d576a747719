/*
 * Wraps one default account setting so a UI can show and edit its account. The setting's AccountId
 * and the UIAccount built for it are kept in step. Reading Account builds a UIAccount through the
 * account service and caches it, and assigning Account writes the Id back and marks the item
 * Dirty. InjectAccountBo can supply an account that is already loaded, and GetIdentity exposes the
 * setting type as the item's key.
 */
using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities.General;
using UIDefaultAccountSetting = VALNEVIK.Huxley.UI.Model.Facades.Base.UIObject<VALNEVIK.Huxley.API.Core.IDefaultAccountSetting>;

namespace VALNEVIK.Huxley.UI.Model.Facades.Setup
{
    public class UIDefaultAccount : UIDefaultAccountSetting, UI.API.Base.IUIDefaultAccount, UI.API.Base.IUIContextInjector
    {
        private UI.Model.Facades.Accounts.UIAccount _account;

        public UIDefaultAccount(IDefaultAccountSetting setting)
            : base(setting)
        {
        }

        public override void Cleanup()
        {
            // Drops the cached UIAccount so the next read rebuilds it from AccountId.
            _account = null;
            base.Cleanup();
        }

        [UI.API.Base.BusinessEntityPropertyMapping("AccountId")]
        public UI.Model.Facades.Accounts.UIAccount Account
        {
            get
            {
                return _account ??
                       (_account = BuildUIObject<IAccountService, IAccount, UI.Model.Facades.Accounts.UIAccount>(
                           BusinessObject.AccountId));
            }
            set
            {
                _account = value;
                // Set on every assignment, even when the same account is assigned again.
                Dirty = true;

                if (value != null)
                {
                    BusinessObject.AccountId = value.Id;
                }
                else
                {
                    BusinessObject.AccountId = null;
                }
            }
        }

        public bool Dirty { get; set; }

        public ulong RowVersion => BusinessObject.ChangeCtr.ToUlong();

        public byte[] ChangeCtr => BusinessObject.ChangeCtr;

        public DefaultAccountSettingType SettingType => BusinessObject.SettingType;

        public int? AccountId => BusinessObject.AccountId;

        public override int? GetIdentity()
        {
            // The setting type's underlying enum value serves as the identity, which matches the
            // integer UIDefaultAccountsFlat passes to GetObjectByIdentity.
            return ((Enum)SettingType).GetUnderlyingEnumValue();
        }

        public void InjectAccountBo(IAccount account)
        {
            // An account whose Id differs from AccountId is ignored. A matching one replaces any
            // cached UIAccount.
            if (account.Id == AccountId)
            {
                _account = BuildUIObject<IAccount, UI.Model.Facades.Accounts.UIAccount>(account);
            }
        }
    }
}

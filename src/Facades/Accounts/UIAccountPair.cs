/*
 * Holds a primary and a secondary account for the UI and keeps each UIAccount in step with the Id
 * stored on the business object. Each getter lazily builds its account from the Id and caches it.
 * Each setter stores the object and writes its Id back, using 0 for none. The attributes tie each
 * property to its Id field and name the other account for secondary validation.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
	public class UIAccountPair : UIObject<IAccountPair>
	{
		public UIAccountPair(IAccountPair accountPair):base(accountPair)
		{
		}

		private UIAccount _primaryAccount;

		[BusinessEntityPropertyMapping("PrimaryAccountId")]
		[SecondaryValidationPropertyMapping("SecondaryAccountId")]
		public UIAccount PrimaryAccount
		{
			get
			{
				// A zero Id drops the cached account, so clearing the Id directly on the business
				// object makes this property read null next time.
				if (BusinessObject.PrimaryAccountId == default(int))
				{
					_primaryAccount = null;
				}
				else if (_primaryAccount == null)
				{
					_primaryAccount = BuildUIObject<Huxley.API.Services.Entities.IAccountService, IAccount, UIAccount>(BusinessObject.PrimaryAccountId); 
				}
				return _primaryAccount;
			}			
			set 
			{
				_primaryAccount = value;
				if (value != null)
				{
					BusinessObject.PrimaryAccountId = value.Id;
				}
				else
				{
					// 0 equals default(int), so the getter returns null after this.
					BusinessObject.PrimaryAccountId = 0;
				}
			}
		}

	    private UIAccount _secondaryAccount;

		[BusinessEntityPropertyMapping("SecondaryAccountId")]
		[SecondaryValidationPropertyMapping("PrimaryAccountId")]
		public UIAccount SecondaryAccount
		{
			get
			{
				if (BusinessObject.SecondaryAccountId == default(int))
				{
					_secondaryAccount = null;
				}
				else if (_secondaryAccount == null)
				{
					_secondaryAccount = BuildUIObject<Huxley.API.Services.Entities.IAccountService, IAccount, UIAccount>(BusinessObject.SecondaryAccountId); 
				}
				return _secondaryAccount;
			}			
			set 
			{
				_secondaryAccount = value;
				if (value != null)
				{
					BusinessObject.SecondaryAccountId = value.Id;
				}
				else
				{
					BusinessObject.SecondaryAccountId = 0;
				}
			}
		}

	}
}

/*
 * Wraps an account lookup business object for the UI. Most members pass its fields straight
 * through as read-only properties. A full UIAccount is built from the lookup's Id only on request.
 * GetUIEntityFromLookup caches that account in domainObject, so once one has been built with a
 * Context present, later calls return the same instance. The IConvertible implementation routes
 * conversion to UIAccount through the same cached path and throws NotSupportedException for every
 * other target.
 */
using System;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
	public class UIAccountLookup : UIObject<IAccountLookup>, IDomainObjectLookup, IConvertible
	{
        /// <summary>
        /// Cached full account built from BusinessObject.Id. It stays null until
        /// GetUIEntityFromLookup runs with a Context and is never cleared here, so a later change
        /// to the lookup's Id still returns the account first built.
        /// </summary>
        private UIAccount domainObject;

		public UIAccountLookup(IAccountLookup obj)
				: base(obj)
		{
		}

		public string DisplayAccountText => BusinessObject.Identifier;
		/// <summary>
		/// Reads Context.ProductProfile without a null check, unlike GetUIEntityFromLookup, so
		/// reading this property needs a Context.
		/// </summary>
		public string AccountTypeText => BusinessObject.AccountType.GetLocalisedText(Context.ProductProfile);

		public int Id => BusinessObject.Id;

		public string AccountName => BusinessObject.AccountName;

		public SubAccountType SubType => BusinessObject.SubType;

		public AccountType AccountType => BusinessObject.AccountType;

		public bool IsCredit => BusinessObject.IsCredit;

		public bool IsProfitAndLossAccount => BusinessObject.IsProfitAndLossAccount;

		public bool IsBalanceSheetAccount => BusinessObject.IsBalanceSheetAccount;

		public bool IsHeaderAccount => BusinessObject.IsHeader;

		/// <summary>
		/// Maps to the business object's IsPaymentAccount flag; there is no separate checking flag.
		/// </summary>
		public bool IsCheckingAccount => BusinessObject.IsPaymentAccount;

		public bool IsBankingAccount => BusinessObject.IsBankingAccount;

		public bool IsHeader => BusinessObject.IsHeader;

		/// <summary>
		/// Inactive is defined only as not visible, so IsInactiveAccount and IsVisible are always
		/// opposite.
		/// </summary>
		public bool IsInactiveAccount => !IsVisible;

		public bool IsVisible => BusinessObject.IsVisible;

		public int? ForeignCurrencyId => BusinessObject.ForeignCurrencyId;

		public bool IsSystem => BusinessObject.IsSystem;

		public bool IsImmutable => BusinessObject.IsImmutable;

		public bool IsPostable => BusinessObject.IsPostable;

		public decimal CurrentBalance => BusinessObject.CurrentBalance;

		public decimal CurrentBalanceForeign => BusinessObject.CurrentBalanceForeign;

		public decimal OpeningBalance => BusinessObject.OpeningBalance;

		public override int? GetIdentity() => Id;

        public IUIEntity GetUIEntityFromLookup()
		{
			// Without a Context nothing is built or cached and null comes back; a later call made
			// once a Context exists will still build the account.
			if (Context != null)
			{
			    if (domainObject == null)
			    {
			        domainObject = BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.Id);
			    }
			    return domainObject;
			}

			return null;
		}


		#region IConvertible Members

		/// <summary>
		/// Reporting TypeCode.Object keeps Convert from using a primitive conversion, so
		/// Convert.ChangeType ends up in ToType below.
		/// </summary>
		TypeCode IConvertible.GetTypeCode() => TypeCode.Object;

        bool IConvertible.ToBoolean(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		byte IConvertible.ToByte(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		char IConvertible.ToChar(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		DateTime IConvertible.ToDateTime(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		decimal IConvertible.ToDecimal(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		double IConvertible.ToDouble(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		short IConvertible.ToInt16(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		int IConvertible.ToInt32(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		long IConvertible.ToInt64(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		sbyte IConvertible.ToSByte(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		float IConvertible.ToSingle(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		string IConvertible.ToString(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		object IConvertible.ToType(Type conversionType, IFormatProvider provider)
		{
			// The target must be exactly UIAccount; a base type or interface of it falls through
			// to the exception. The result may be null when no Context is set.
			if (conversionType == typeof(UIAccount))
			{
				return GetUIEntityFromLookup();
			}

			throw new NotSupportedException();
		}

		ushort IConvertible.ToUInt16(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		uint IConvertible.ToUInt32(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		ulong IConvertible.ToUInt64(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}

/*
 * Presents one account summary row for lists. It passes the business object's fields through and
 * adds display-ready text: padded name and number, number joined with name, a grouped type label,
 * a linked marker and the reconcile date. Only the grouped type label is cached. Every other
 * property is recomputed on each read, and CurrentBalance creates a new amount object each time.
 */
using System;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Utilities;
using IAmount = VALNEVIK.Huxley.UI.API.Base.IUIAmount;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
	public class UIAccountSummary : UIObject<IAccountsSummary>
	{
		private string _groupedAccountTypeText;

		public UIAccountSummary(IAccountsSummary account)
			: base(account)
		{
        }

		public int Id => BusinessObject.Id;

		public string Identifier => BusinessObject.Identifier;

		public string AccountName => BusinessObject.AccountName;

		public SubAccountType SubType => BusinessObject.SubType;

		public AccountType AcctType => BusinessObject.AcctType;

		public bool IsHeaderAccount => BusinessObject.IsHeaderAccount;

		public string TaxCode => BusinessObject.TaxCode;

		public bool IsLinked => BusinessObject.IsLinked;

		/// <summary>
		/// Returns the same value as TaxCode.
		/// </summary>
		public string LinkedTaxCodeCode => BusinessObject.TaxCode;

		public bool IsInactiveAccount => BusinessObject.IsInactiveAccount;

		public int Level => BusinessObject.Level;

		public bool IsForeignCurrency => BusinessObject.IsForeignCurrency;

		public string PaddedAccountName => UIAccountFormatter.PaddedAccountName(Level, AccountName);

		public string PaddedAccountNumber => UIAccountFormatter.PaddedAccountNumber(BusinessObject.AcctType, Level, BusinessObject.Identifier);

		/// <summary>
		/// Two spaces join number and name, e.g. "100" and "Cash" give "100  Cash".
		/// </summary>
		public string AccountNumberAndName => BusinessObject.Identifier + "  " + AccountName;

		/// <summary>
		/// Header accounts are labelled by their account type and others by their sub type. The
		/// text is computed once per instance, so a later change of type or profile is not shown.
		/// </summary>
		public string GroupedAccountTypeText => _groupedAccountTypeText ?? (_groupedAccountTypeText = IsHeaderAccount ? AcctType.GetLocalisedText(Context.ProductProfile) : SubType.GetLocalisedText(Context.ProductProfile));

		public decimal CurrentBalanceDecimal => BusinessObject.CurrentBalance;

		/// <summary>
		/// A new UISummaryAmount is built on every read from the Context and the raw balance;
		/// CurrentBalanceDecimal gives the plain number.
		/// </summary>
		public IAmount CurrentBalance => new UISummaryAmount(Context, null, null, BusinessObject.CurrentBalance);

		/// <summary>
		/// Yields a fixed one-character marker when linked and an empty string otherwise.
		/// </summary>
		public string IsLinkedText => IsLinked ? "ü" : string.Empty;

		public DateTime? LastReconcileDate => BusinessObject.LastReconcileDate;

		/// <summary>
		/// Only the date part is shown, in the current culture's short date form; a missing date
		/// shows the never-reconciled text.
		/// </summary>
		public string LastReconcileDateString => LastReconcileDate.HasValue ? LastReconcileDate.Value.Date.ToShortDateString() : "Never reconciled";
	}
}

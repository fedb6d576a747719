/*
 * Wraps one bank feed statement line for the reconciliation grid and shows the bank transaction's
 * own values next to the values of whatever it is matched against. Each matched value comes from a
 * local override field when that field is set. Otherwise it is read by reflection from the
 * business object's JournalLine, or else from its ProposedLine. MatchStatus is derived from these
 * in a fixed priority order. UpdateMatchInfo, UpdateRuleInfo and UnmatchTransaction change both
 * the override fields and the business object's references. Most setters call
 * InvokeUIPropertyChanged and OnPropertyChanged so the grid refreshes. Two plain classes at the
 * end carry a business event's details and its lines.
 */
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
	using API = VALNEVIK.Huxley.API;

	/// <summary>
	/// Object representing a list of bank feed statement lines.	
	/// </summary>
	public class UIBankFeedStatementLine : Base.UIObject<IBankFeedStatementLine>, IUIBankFeedStatementLine
	{
		/// <summary>
		/// Set only through SetApprovingState; while true it overrides every other status.
		/// </summary>
		private bool _matchStatusApproving;
		/// <summary>
		/// Override fields for the matched values: a null field means the getter falls back to the
		/// journal line, proposed line or match link on the business object.
		/// </summary>
		private int? _matchedJournalLineId;
		private string _matchedEventId;
		private DateTime? _matchedDate;
		private string _matchedMemo;
		private string _matchedAccountCode;
		private string _matchedAccountName;
		private decimal? _matchedAmount;
		private int? _matchedBusinessEventId;
		private int? _matchedBankFeedRuleId;
		private API.BankFeeds.BankFeedRuleType? _matchedBankFeedRuleType;
		private int? _matchedCardIdInRule;

		public UIBankFeedStatementLine(IBankFeedStatementLine bankFeedStatementLine) : base(bankFeedStatementLine)
		{
		}

		#region other

		/// <summary>
		/// These four accessors are shorthand for parts of the business object; any of them may be
		/// null, and the matched getters test JournalLine before ProposedLine.
		/// </summary>
		private API.BankFeeds.IBankFeedTransactionLine BankLine { get { return BusinessObject.BankTransactionLine; } }

		private API.BankFeeds.IMatchBankTransactionsWithJournalLines MatchedJl { get { return BusinessObject.MatchBankTransactionsWithJournalLine; } }

		private API.BankFeeds.IBankFeedMatchJournalLine JournalLine { get { return BusinessObject.JournalLine; } }

		private API.BankFeeds.IBankFeedMatchProposedLine ProposedLine { get { return BusinessObject.ProposedLine; } }

		#endregion

		#region match status // Unmatched,Hidden,Approved,Approving,Matched

		/// <summary>
		/// Checks run in priority order, so a hidden line that also has an approved journal line
		/// reports Hidden, and an approved line with an event id reports Approved rather than
		/// Matched.
		/// </summary>
		public MatchStatus MatchStatus
		{
			get
			{
				if (_matchStatusApproving) { return MatchStatus.Approving; }
				if (BusinessObject.BankTransactionLine.Status == API.Services.BankFeeds.FeedTransactionStatus.Hidden) { return MatchStatus.Hidden; }
				// An approved journal line that is still new does not count as approved, and the
				// check falls through to Matched or Unmatched.
				if (BusinessObject.ApprovedBankFeedJournalLine != null && !BusinessObject.ApprovedBankFeedJournalLine.IsNew) { return MatchStatus.Approved; }
				// MatchedEventId falls back to the EventId of the journal or proposed line, so
				// this also catches matches that have no override set.
				if (!string.IsNullOrEmpty(MatchedEventId)) { return MatchStatus.Matched; }
				if (MatchedBankFeedRuleId != null)
				{ 
					// A rule match counts as Matched only for transaction rules; invoice and bill
					// rules with no event id stay Unmatched until a real event is found.
					if (MatchedBankFeedRuleType != API.BankFeeds.BankFeedRuleType.InvoiceMatching &&
						MatchedBankFeedRuleType != API.BankFeeds.BankFeedRuleType.BillMatching)
					{
						return MatchStatus.Matched;
					}
				}
				return MatchStatus.Unmatched;
			}
		}

		/// <summary>
		/// Only the MatchStatusValue name is raised; bindings on MatchStatus or MatchStatusDisplay
		/// are not notified here.
		/// </summary>
		public void SetApprovingState(bool state)
		{
			_matchStatusApproving = state;
			InvokeUIPropertyChanged("MatchStatusValue");
			OnPropertyChanged("MatchStatusValue");
		}

		// use this in the grid to display and sort
		public string MatchStatusDisplay { get { return MatchStatus.ToString(); } }

		// used when we need an integer for sorting the grid
		public int MatchStatusValue
		{
			get
			{
				// Sort keys put Approving and Hidden first (0), then Matched (1), Unmatched (2)
				// and Approved (3).
				switch (MatchStatus)
				{
					case MatchStatus.Unmatched: return 2;
					case MatchStatus.Matched: return 1;
					case MatchStatus.Approved: return 3;
					default: return 0;
				}
			}
		}

		#endregion

		#region update match status // see also bankrecreturnobject

		/// <summary>
		/// Fills the override fields from the journal line's parent event, so they take precedence
		/// over any reflected values from JournalLine or ProposedLine.
		/// </summary>
		public void UpdateMatchInfo(API.BankFeeds.IBankFeedJournalLine bankFeedJournalLine)
		{
			if (bankFeedJournalLine == null) { throw new ArgumentNullException("bankFeedJournalLine"); }
			// Must run before the assignment below, because RemoveMatchJournalLine clears
			// ApprovedBankFeedJournalLine and would otherwise wipe the new value.
			RemoveMatchJournalLine();
			BusinessObject.ApprovedBankFeedJournalLine = bankFeedJournalLine;
			MatchedBusinessEventId = bankFeedJournalLine.JournalLine.JournalParent.BusinessEventId;
			MatchedEventId = bankFeedJournalLine.JournalLine.JournalParent.EventIdentifier;
			MatchedDate = bankFeedJournalLine.JournalLine.JournalParent.DateOccurred;
			MatchedMemo = bankFeedJournalLine.JournalLine.JournalParent.Description;
			MatchedAmount = bankFeedJournalLine.JournalLine.Amount.Value;

			// Clearing these makes IsMultipleMatches false and stops GetMatchedItemProperty from
			// reading rule values.
			BusinessObject.SuggestedMatches = null;
			BusinessObject.ProposedLine = null;
		}

		/// <summary>
		/// proposedLine is dereferenced without a null check, so a null argument throws
		/// NullReferenceException.
		/// </summary>
		public void UpdateRuleInfo(API.BankFeeds.IBankFeedMatchProposedLine proposedLine)
		{
			BusinessObject.ProposedLine = proposedLine;
			MatchedBankFeedRuleId = proposedLine.BankFeedRuleId;
			MatchedBankFeedRuleType = proposedLine.BankFeedRuleType;
			MatchedCardIdInRule = proposedLine.CardId;

			// Transaction rules mirror the bank line's own date and amount; invoice and bill rules
			// keep their earlier values or resolve them through GetMatchedItemProperty.
			if (proposedLine.BankFeedRuleType != API.BankFeeds.BankFeedRuleType.InvoiceMatching &&
				proposedLine.BankFeedRuleType != API.BankFeeds.BankFeedRuleType.BillMatching)
			{
				MatchedDate = BankLine.Date;
				MatchedAmount = BankLine.Amount;
			}
		}

		public void UpdateMatchedBusinessEventId(int? returnedBusinessEventId)
		{
			MatchedBusinessEventId = returnedBusinessEventId;
		}

		/// <summary>
		/// Clears only the journal-line link and the approval, so MatchedJournalLineId reads null
		/// afterwards while JournalLine and the other matched values stay in place.
		/// </summary>
		public void RemoveMatchJournalLine()
		{
			MatchedJournalLineId = null;
			BusinessObject.MatchBankTransactionsWithJournalLine = null;
			BusinessObject.ApprovedBankFeedJournalLine = null;
		}

		/// <summary>
		/// Resets the link, the journal line, the proposed line and the overrides, so the matched
		/// getters fall back to nothing and MatchStatus becomes Unmatched unless the line is hidden
		/// or approving.
		/// </summary>
		public void UnmatchTransaction()
		{
			RemoveMatchJournalLine();
			BusinessObject.JournalLine = null;
			MatchedBusinessEventId = null;
			MatchedEventId = null;
			MatchedDate = null;
			MatchedMemo = null;
			MatchedAmount = null;
			MatchedBankFeedRuleId = null;
			BusinessObject.ProposedLine = null;
		}

		#endregion

		//-----------------------------------------------------------------------
		// properties from bank fline IBankFeedTransactionLine
		//-----------------------------------------------------------------------

		public int BankFeedTransactionId { get { return BankLine.BankFeedTransactionId; } }

		/// <summary>
		/// These properties pass the bank line's values straight through and are not cached.
		/// </summary>
		public DateTime Date { get { return BankLine.Date; } }

		public string TextField { get { return BankLine.TextField; } }

		public string Description { get { return BankLine.Description; } }

		public string Reference { get { return BankLine.Reference; } }

		public API.BankFeeds.BankFeedTransactionType Type { get { return BankLine.TransType; } }

		public decimal Amount { get { return BankLine.Amount; } }

		public bool IsCredit { get { return BankLine.IsCredit; } }

		#region matched details // notes: combination of journalItem and suggestedMatch

		//  journalLine & its header 
		public int? MatchedJournalLineId { get { return _matchedJournalLineId ?? ((MatchedJl == null) ? default(int?) : MatchedJl.JournalLineId); } private set { _matchedJournalLineId = value; } }

		public string MatchedEventId
		{
			// The public setter stores the override without raising any change notification.
			get { return _matchedEventId ?? GetMatchedItemProperty("EventId") as string; }
			set { _matchedEventId = value; }
		}

		public DateTime? MatchedDate
		{
			// The cast accepts null, which GetMatchedItemProperty returns when there is nothing to
			// read.
			get { return _matchedDate ?? (DateTime?)GetMatchedItemProperty("Date"); }
			private set
			{
				_matchedDate = value;
				InvokeUIPropertyChanged("MatchedDate");
				OnPropertyChanged("MatchedDate");
			}
		}

		public string MatchedMemo
		{
			// A set override event id makes _matchedMemo win even when it is null; otherwise the
			// order is journal memo, then proposed memo, then an empty string when suggested
			// matches exist, else null.
			get { if (_matchedEventId != null) { return _matchedMemo; } return (JournalLine != null) ? JournalLine.Memo : (ProposedLine != null) ? ProposedLine.Memo : (BusinessObject.SuggestedMatches != null) ? string.Empty : default(string); }
			private set
			{
				_matchedMemo = value;
				InvokeUIPropertyChanged("MatchedMemo");
				OnPropertyChanged("MatchedMemo");
			}
		}

		//  journalItem & its account
		public string MatchedAccountCode
		{
			get { return _matchedAccountCode ?? GetMatchedItemProperty("AccountCode") as string; }
			private set { _matchedAccountCode = value; InvokeUIPropertyChanged("MatchedAccountCode"); OnPropertyChanged("MatchedAccountCode"); }
		}

		public string MatchedAccountName
		{
			get { return _matchedAccountName ?? GetMatchedItemProperty("AccountName") as string; }
			private set { _matchedAccountName = value; InvokeUIPropertyChanged("MatchedAccountName"); OnPropertyChanged("MatchedAccountName"); }
		}

		public decimal? MatchedAmount
		{
			get { return _matchedAmount ?? (decimal?)GetMatchedItemProperty("Amount"); }
			private set { _matchedAmount = value; InvokeUIPropertyChanged("MatchedAmount"); OnPropertyChanged("MatchedAmount"); }
		}

		// other
		public int? MatchedBusinessEventId
		{
			get { return _matchedBusinessEventId ?? (int?)GetMatchedItemProperty("BusinessEventId"); }
			private set { _matchedBusinessEventId = value; InvokeUIPropertyChanged("MatchedBusinessEventId"); OnPropertyChanged("MatchedBusinessEventId"); }
		}

		// used with proposal lines
		public int? MatchedBankFeedRuleId
		{
			// These three rule getters read ProposedLine directly, not through
			// GetMatchedItemProperty, so the invoice and bill event-id guard does not apply to
			// them.
			get { return _matchedBankFeedRuleId ?? ((ProposedLine == null) ? default(int?) : ProposedLine.BankFeedRuleId); }
			set { _matchedBankFeedRuleId = value; InvokeUIPropertyChanged("MatchedBankFeedRuleId"); OnPropertyChanged("MatchedBankFeedRuleId"); }
		}

		public API.BankFeeds.BankFeedRuleType? MatchedBankFeedRuleType
		{
			get { return _matchedBankFeedRuleType ?? ((ProposedLine == null) ? default(API.BankFeeds.BankFeedRuleType?) : ProposedLine.BankFeedRuleType); }
			set { _matchedBankFeedRuleType = value; InvokeUIPropertyChanged("MatchedBankFeedRuleType"); OnPropertyChanged("MatchedBankFeedRuleType"); }
		}

		public int? MatchedCardIdInRule
		{
			get { return _matchedCardIdInRule ?? ((ProposedLine == null) ? default(int?) : ProposedLine.CardId); }
			set { _matchedCardIdInRule = value; InvokeUIPropertyChanged("MatchedCardIdInRule"); OnPropertyChanged("MatchedCardIdInRule"); }
		}

		#endregion

		// note: the property MatchedBankFeedRuleType contains the enum
		public bool IsTransactionRuleMatch { get { return (MatchedBankFeedRuleId == null) ? false : (MatchedBankFeedRuleType != API.BankFeeds.BankFeedRuleType.InvoiceMatching && MatchedBankFeedRuleType != API.BankFeeds.BankFeedRuleType.BillMatching) ? true : false; } }

		/// <summary>
		/// All three are false when no rule id is known; a null rule type counts as a transaction
		/// rule match.
		/// </summary>
		public bool IsInvoiceRuleMatch { get { return (MatchedBankFeedRuleId == null) ? false : (MatchedBankFeedRuleType == API.BankFeeds.BankFeedRuleType.InvoiceMatching) ? true : false; } }

		public bool IsBillRuleMatch { get { return (MatchedBankFeedRuleId == null) ? false : (MatchedBankFeedRuleType == API.BankFeeds.BankFeedRuleType.BillMatching) ? true : false; } }

		//-----------------------------------------------------------------------
		// helper properties for grid
		//-----------------------------------------------------------------------

		public decimal? Withdrawal { get { return (IsCredit) ? default(decimal?) : Amount; } }

		/// <summary>
		/// Amount keeps its sign, and exactly one of Withdrawal and Deposit is null, chosen by
		/// IsCredit.
		/// </summary>
		public decimal? Deposit { get { return (!IsCredit) ? default(decimal?) : Amount; } }

		// this is from the journal line stuff
		public decimal? MatchedWithdrawal
		{
			get
			{
				// With no journal line, the side follows the bank line's direction; with one, a
				// credit journal line goes in the withdrawal column and a null IsCredit fills
				// neither column.
				if (JournalLine == null)
				{
					// check if this is hte initial
					if (!IsCredit) { return MatchedAmount; }
				}
				else
				{
					if (JournalLine.IsCredit != null & JournalLine.IsCredit == true) { return MatchedAmount; }
				}

				return default(decimal?);
			}
		}

		public decimal? MatchedDeposit
		{
			get
			{
				if (JournalLine == null)
				{
					// check if this is hte initial
					if (IsCredit) { return MatchedAmount; }
				}
				else
				{
					// A debit journal line goes in the deposit column, mirroring
					// MatchedWithdrawal.
					if (JournalLine.IsCredit != null && JournalLine.IsCredit == false) { return MatchedAmount; }
				}

				return default(decimal?);
			}
		}

		//-----------------------------------------------------------------------
		// parts of the grid
		//-----------------------------------------------------------------------

		// handle the face that there are details on the line rather than just an event all in one
		public string DescriptionDisplay { get { return BankLine.DescriptionDisplay; } }

		/// <summary>
		/// Null parts format as empty, so code "090" with a null name gives "090 " and two nulls
		/// give a single space.
		/// </summary>
		public string MatchedAccountDisplay { get { return string.Format("{0} {1}", MatchedAccountCode, MatchedAccountName); } }

		// rule match things
		public bool IsDrillDownEnabled { get { return (MatchedBusinessEventId != null); } }

		/// <summary>
		/// Returns the first run of three or more digits in DescriptionDisplay, and only for cheque
		/// or direct debit lines.
		/// </summary>
		public string ExtractChequeNum()
		{
			// eg. standard chq withdrawal - 000105 (3 or more digits) - the expected style
			if (Type == API.BankFeeds.BankFeedTransactionType.ChequeOrDirectDebit)
			{
				if (string.IsNullOrWhiteSpace(DescriptionDisplay)) { return null; }

				// Only the first match is used, so "chq 000105 ref 12345" yields "105".
				var m = System.Text.RegularExpressions.Regex.Match(DescriptionDisplay, "\\d{3,}");
				if (m.Success)
				{
					// A run of all zeros such as "000" trims to an empty string, which passes the
					// length check and is returned.
					var s = m.Groups[0].ToString().TrimStart('0');
					// a cheque number has a maximum of 8 digits
					return (s.Length <= 8) ? s : null;
				}
			}
			return null;
		}

		public bool IsMultipleMatches { get { return (BusinessObject.SuggestedMatches != null); } }
		
		// internal helper
		private object GetMatchedItemProperty(string propName)
		{
			// propName must name a property of the interface being read, because GetProperty
			// returns null for an unknown name and the GetValue call would then throw.
			if (JournalLine != null)
			{
				return typeof(API.BankFeeds.IBankFeedMatchJournalLine).GetProperty(propName).GetValue(JournalLine, null);
			}

			if (ProposedLine != null)
			{
				// add conditions here so we wont set the value unless its what we would like to display
				// this allows us continue showing the propsoed item defaults we expect to users

				// we should only have memo, amounts, dates
				if (ProposedLine.BankFeedRuleType == API.BankFeeds.BankFeedRuleType.InvoiceMatching ||
					ProposedLine.BankFeedRuleType == API.BankFeeds.BankFeedRuleType.BillMatching)
				{
					// if we don't find a matching item event we WANT the event to be null
					// as we don't want to display the totals etc
					if (string.IsNullOrWhiteSpace(ProposedLine.EventId)) { return null; }
				}

				// For transaction rules, or invoice and bill rules with an event id, any
				// proposed-line property is returned.
				return typeof(API.BankFeeds.IBankFeedMatchProposedLine).GetProperty(propName).GetValue(ProposedLine, null);
			}
			return null;
		}
	}

	/// <summary>
	/// Bundles a business event's header values with its detail lines; only BusinessEventId and
	/// EventId can be changed after construction.
	/// </summary>
	public class BankFeedsBusinessEventReturnDetails
	{
		public BankFeedsBusinessEventReturnDetails(
			int? businessEventId,
			string eventId,
			DateTime dateOccurred,
			string memo,
			decimal amount,
			int? categoryId,
			IEnumerable<int> accounts,
			List<BankFeedsBusinessEventReturnDetailLine> lines)
		{
			BusinessEventId = businessEventId;
			EventId = eventId;
			DateOccurred = dateOccurred;
			Memo = memo;
			Amount = amount;
			CategoryId = categoryId;
			Accounts = accounts;
			// Stores the caller's list reference, so later changes to that list show through
			// Lines.
			Lines = lines;
		}

		public int? BusinessEventId { get; set; }

		public string EventId { get; set; }

		public DateTime DateOccurred { get; private set; }

		public string Memo { get; private set; }

		public decimal Amount { get; private set; }

		public int? CategoryId { get; private set; }

		public IEnumerable<int> Accounts { get; private set; }

		public List<BankFeedsBusinessEventReturnDetailLine> Lines { get; private set; }
	}

	/// <summary>
	/// One line of a business event.
	/// </summary>
	public class BankFeedsBusinessEventReturnDetailLine
	{
		public BankFeedsBusinessEventReturnDetailLine(
			decimal amount,
			int? jobId,
			string memo,
			string taxCode,
			string taxCodeDescription,
			string jobNumber,
			string jobName)
		{
			Amount = amount;
			JobId = jobId;
			Memo = memo;
			TaxCode = taxCode;
			TaxCodeDescription = taxCodeDescription;
			JobNumber = jobNumber;
			JobName = jobName;
		}

		/// <summary>
		/// AccountCode and AccountName are not constructor parameters and stay null until assigned.
		/// </summary>
		public string AccountCode { get; set; }

		public string AccountName { get; set; }

		public decimal Amount { get; set; }

		public int? JobId { get; set; }

		public string Memo { get; set; }

		public string TaxCode { get; set; }

		public string TaxCodeDescription { get; set; }

		public string JobNumber { get; set; }

		public string JobName { get; set; }
	}
}

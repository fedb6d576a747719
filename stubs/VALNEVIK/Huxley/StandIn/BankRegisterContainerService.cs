// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Banking.Helpers;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.SalesAU;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The bank register: an account's entries in date order with the balance after each, and
    /// the quick entry rows that record a spend money, receive money, purchase or sale entry with
    /// one line.
    /// </summary>
    public class BankRegisterContainerService : StandInService, IBankRegisterContainerService
    {
        public BankRegisterContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IBankRegisterContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var container = new BankRegisterContainer
            {
                NewSpendMoneyHelperObject = Helper<ISpendMoneyHelperObject>(),
                NewReceiveMoneyHelperObject = Helper<IReceiveMoneyHelperObject>(),
                // The purchase row holds its line account as a one-line transfer does.
                NewPurchaseHelperObject = Helper<IPurchaseHelperObject>(typeof(ISimpleTransferSingleLineHelperObject)),
                NewSaleHelperObject = Helper<ISaleHelperObject>(),
                SpendMoneyHelperRules = new List<IBusinessRuleDescriptor>(),
                ReceiveMoneyHelperRules = new List<IBusinessRuleDescriptor>(),
                SaleHelperRules = new List<IBusinessRuleDescriptor>(),
                PurchaseHelperRules = new List<IBusinessRuleDescriptor>(),
            };
            return CompositeBuilder.Build<IBankRegisterContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        /// <summary>
        /// The account, its balance and its register rows: each banking entry that moved it, with
        /// the other account (or "split" for several), and the running balance.
        /// </summary>
        public IAccountContainer SetupAccountContainerById(int accountId)
        {
            var account = Data.Get<IAccount>(SetType.AccountSet, accountId);
            if (account == null)
            {
                return null;
            }
            var accounts = Data.List<IAccount>(SetType.AccountSet).ToDictionary(a => a.Id);
            var balance = account.OpeningBalance?.Value ?? 0m;
            var rows = new List<IBankRegisterSummary>();
            foreach (var line in Ledger.Lines(Data).Where(l => l.AccountId == accountId).OrderBy(l => l.Date).ThenBy(l => l.Entered).ThenBy(l => l.Id))
            {
                balance += line.IsCredit == account.IsCredit ? line.Amount : -line.Amount;
                accounts.TryGetValue(line.OtherAccountId, out var other);
                rows.Add(Record.Create<IBankRegisterSummary>(new Dictionary<string, object>
                {
                    { nameof(IBankRegisterSummary.Date), line.Date },
                    { nameof(IBankRegisterSummary.EventIdentifier), line.EventNumber },
                    { nameof(IBankRegisterSummary.SourceJournal), line.SourceJournal },
                    { nameof(IBankRegisterSummary.Memo), line.Memo },
                    { nameof(IBankRegisterSummary.Account), other?.Identifier },
                    { nameof(IBankRegisterSummary.AccountName), other?.AccountName },
                    { nameof(IBankRegisterSummary.IsSplitAccount), line.IsSplit },
                    { nameof(IBankRegisterSummary.Withdrawal), line.IsCredit ? line.Amount : (decimal?)null },
                    { nameof(IBankRegisterSummary.Deposit), line.IsCredit ? (decimal?)null : line.Amount },
                    { nameof(IBankRegisterSummary.Balance), (decimal?)balance },
                }));
            }
            return new AccountContainer
            {
                Account = account,
                AccountBalance = BalancesAccountContainerService.BalanceOf(Data, account),
                BankRegisterSummaries = rows,
            };
        }

        public IList<IValidationResult> ValidateSpendMoneyTemplate(ISpendMoneyHelperObject helperObject)
        {
            return Rules(helperObject, helperObject.EventAccountId, helperObject.LineAccountId, helperObject.EventAmount).ToList();
        }

        public IList<IValidationResult> ValidateReceiveMoneyTemplate(IReceiveMoneyHelperObject helperObject)
        {
            return Rules(helperObject, helperObject.EventAccountId, helperObject.LineAccountId, helperObject.EventAmount).ToList();
        }

        /// <summary>
        /// The number of documents attached or linked to each entry.
        /// </summary>
        public Dictionary<string, int> GetCount(List<string> uids)
        {
            return InTrayContainerService.CountDocuments(Data, null, uids);
        }

        /// <summary>
        /// Records the quick entry rows that were filled in (an amount or an account): spend and
        /// receive money, and a purchase or sale paid in full, which is made with a card.
        /// </summary>
        public bool ProcessContainer(IBankRegisterContainer container, out IEnumerable<IValidationResult> warnings)
        {
            var spend = container.NewSpendMoneyHelperObject;
            var receive = container.NewReceiveMoneyHelperObject;
            var purchase = container.NewPurchaseHelperObject;
            var sale = container.NewSaleHelperObject;
            var purchaseLineAccountId = (purchase as ISimpleTransferSingleLineHelperObject)?.LineAccountId ?? 0;
            var results = new List<IValidationResult>();
            var spendEntered = spend != null && (spend.EventAmount != 0 || spend.LineAccountId != 0);
            var receiveEntered = receive != null && (receive.EventAmount != 0 || receive.LineAccountId != 0);
            var purchaseEntered = purchase != null && (purchase.EventAmount != 0 || purchaseLineAccountId != 0);
            var saleEntered = sale != null && (sale.EventAmount != 0 || sale.LineAccountId != 0);
            if (spendEntered)
            {
                results.AddRange(ValidateSpendMoneyTemplate(spend));
            }
            if (receiveEntered)
            {
                results.AddRange(ValidateReceiveMoneyTemplate(receive));
            }
            if (purchaseEntered)
            {
                results.AddRange(Rules(purchase, purchase.EventAccountId, purchaseLineAccountId, purchase.EventAmount, purchase.CardId));
            }
            if (saleEntered)
            {
                results.AddRange(Rules(sale, sale.EventAccountId, sale.LineAccountId, sale.EventAmount, sale.CardId));
            }
            warnings = results;
            if (results.Any())
            {
                return false;
            }
            if (spendEntered)
            {
                RecordEntry(spend, SetType.CashPaymentEvent, spend.EventAccountId, spend.LineAccountId, spend.EventAmount, spend.TaxCodeId, spend.JobId);
            }
            if (receiveEntered)
            {
                RecordEntry(receive, SetType.CashReceiptEvent, receive.EventAccountId, receive.LineAccountId, receive.EventAmount, receive.TaxCodeId, receive.JobId);
            }
            if (purchaseEntered)
            {
                RecordPurchase(purchase, purchaseLineAccountId);
            }
            if (saleEntered)
            {
                RecordSale(sale);
            }
            return true;
        }

        public void ProcessContainer(IBankRegisterContainer container)
        {
            ProcessContainer(container, out var results);
            StopOnError(results);
        }

        /// <summary>
        /// The row's checks, and the card a purchase or sale is made with.
        /// </summary>
        private static IEnumerable<IValidationResult> Rules(object helper, int eventAccountId, int lineAccountId, decimal amount, int? cardId)
        {
            var results = Rules(helper, eventAccountId, lineAccountId, amount).ToList();
            if ((cardId ?? 0) == 0)
            {
                results.Add(ValidationFinding.Error(helper, "CardId", RuleCode.Required));
            }
            return results;
        }

        private static IEnumerable<IValidationResult> Rules(object helper, int eventAccountId, int lineAccountId, decimal amount)
        {
            if (eventAccountId == 0)
            {
                yield return ValidationFinding.Error(helper, "EventAccountId", RuleCode.Required);
            }
            if (lineAccountId == 0)
            {
                yield return ValidationFinding.Error(helper, "LineAccountId", RuleCode.Required);
            }
            if (amount <= 0)
            {
                yield return ValidationFinding.Error(helper, "EventAmount", RuleCode.AmountMustBePositive);
            }
        }

        /// <summary>
        /// A spend or receive money entry with one line for the whole (tax-inclusive) amount.
        /// </summary>
        private void RecordEntry(object helper, SetType setType, int eventAccountId, int lineAccountId, decimal amount, int? taxCodeId, int? jobId)
        {
            var entry = setType == SetType.CashPaymentEvent
                ? (object)BankingEvents.NewEvent<ICashPaymentEvent, ICashPaymentEventLineBase>(Data, setType, eventAccountId)
                : BankingEvents.NewEvent<ICashReceiptEvent, ICashReceiptEventLineBase>(Data, setType, eventAccountId);
            var line = setType == SetType.CashPaymentEvent
                ? (object)BankingEvents.NewLine<ICashPaymentEventLineBase>()
                : BankingEvents.NewLine<ICashReceiptEventLineBase>();
            BankingEvents.Save(Data, setType, OneLine(helper, entry, line, lineAccountId, amount, taxCodeId, jobId, setType == SetType.CashReceiptEvent));
        }

        /// <summary>
        /// The entry with the row's card, category, date, memo and number, and the line on the line
        /// account for the whole (tax-inclusive) amount.
        /// </summary>
        private T OneLine<T>(object helper, T entry, object line, int lineAccountId, decimal amount, int? taxCodeId, int? jobId, bool isCollected)
        {
            foreach (var name in new[] { "CardId", "CategoryId", "DateOccurred", "Memo", "EventId" })
            {
                if (Record.Values(helper).TryGetValue(name, out var value) && value != null)
                {
                    Record.Set(entry, name, value);
                }
            }
            Record.Set(line, "AccountId", lineAccountId);
            Record.Set(line, "JobId", jobId);
            BankingTax.SetTax(line, taxCodeId.HasValue ? TaxService.Codes(Data).FirstOrDefault(t => t.Id == taxCodeId.Value) : null, isCollected, amount, Record.Get<DateTime>(entry, "DateOccurred"));
            ((System.Collections.IList)Record.Get<object>(entry, "Lines")).Add(line);
            return entry;
        }

        /// <summary>
        /// A bill of one line, paid in full out of the bank account by a payment numbered as the
        /// row gives it (or next).
        /// </summary>
        private void RecordPurchase(IPurchaseHelperObject helper, int lineAccountId)
        {
            var bill = OneLine(helper, PurchaseEvents.NewPurchase<IPurchaseEvent, IPurchaseEventLineBase>(Data, SetType.PurchaseEvent), PurchaseEvents.NewLine<IPurchaseEventLine>(), lineAccountId, helper.EventAmount, helper.TaxCodeId, helper.JobId, false);
            new PurchaseContainerService(CompanyFile).ProcessContainer(new PurchaseBillContainer { PurchaseEvent = bill }, out int billId, out _, out _, out _, out _);
            var payment = BankingEvents.NewEvent<IPayBillEvent, IPayBillEventLineBase>(Data, SetType.PayBillEvent, helper.EventAccountId);
            payment.CardId = helper.CardId;
            payment.DateOccurred = helper.DateOccurred;
            payment.Memo = helper.Memo;
            payment.EventId = helper.PaymentEventId ?? payment.EventId;
            var line = PurchaseEvents.NewLine<IPayBillToPurchaseEventLine>();
            line.PurchaseEventId = billId;
            line.Amount.Value = helper.EventAmount;
            payment.Lines.Add(line);
            new PayBillContainerService(CompanyFile).ProcessContainer(new PayBillContainer { PayBill = payment });
        }

        /// <summary>
        /// An invoice of one line, paid in full into the bank account by a customer payment.
        /// </summary>
        private void RecordSale(ISaleHelperObject helper)
        {
            var sale = OneLine(helper, SaleContainerService.NewSale<ISaleEvent, ISaleEventLineBase>(Data, IdentifierSequenceEventType.Sale), PurchaseEvents.NewLine<ISaleEventLine>(), helper.LineAccountId, helper.EventAmount, helper.TaxCodeId, helper.JobId, true);
            int saleId = 0, cardId = 0;
            var uid = Guid.Empty;
            string eventId = null;
            new SaleContainerService(CompanyFile).ProcessContainer(new SaleEventContainer { SaleEvent = sale, SelectedCardId = sale.CardId }, ref saleId, ref uid, ref cardId, ref eventId);
            var receiving = new ReceivePaymentContainerService(CompanyFile);
            var payment = receiving.NewPayment(helper.CardId);
            payment.AccountId = helper.EventAccountId;
            payment.DateOccurred = helper.DateOccurred;
            payment.Memo = helper.Memo;
            var line = receiving.GetNewSaleEventLine();
            line.SaleEventId = saleId;
            line.Amount.Value = helper.EventAmount;
            payment.Lines.Add(line);
            receiving.ProcessContainer(new ReceivePaymentContainer { ReceivePayment = payment });
        }

        private static T Helper<T>(params Type[] alsoImplements) where T : class
        {
            return Record.Create<T>(new Dictionary<string, object> { { "DateOccurred", DateTime.Today } }, alsoImplements);
        }
    }
}

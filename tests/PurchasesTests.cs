using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.EventArgs;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using Xunit;

namespace VALNEVIK.Huxley.Tests
{
    /// <summary>
    /// The purchase screens: entering quotes, orders and bills, paying and applying to bills,
    /// through their contexts and facades on the stand-in.
    /// </summary>
    public class PurchasesTests
    {
        private static int Supplier(IUICompanyFile companyFile, string name)
        {
            return CardsTests.SaveNewCard(companyFile, CardType.Supplier, c => c.CompanyName = name);
        }

        private static UIAccount Account(IUICompanyFile companyFile, IUIContext context, string name)
        {
            companyFile.RefreshCache(new[] { SetType.Account });
            Assert.True(companyFile.TryGetLookupData<IAccountLookup>(out var accounts));
            var lookup = new UIAccountLookup(null);
            lookup.SetContext(context);
            return (UIAccount)lookup.BuildLookup<UIAccountLookup, IAccountLookup>(accounts.Single(a => a.AccountName == name).Id).GetUIEntityFromLookup();
        }

        private static UITaxCode TaxCode(IUICompanyFile companyFile, IUIContext context, string code)
        {
            companyFile.RefreshCache(new[] { SetType.TaxCodeSet });
            var taxCode = new UITaxCode(context.GetCachedItemMap<ITaxCode>().Values.Single(t => t.Code == code));
            taxCode.SetContext(context);
            return taxCode;
        }

        /// <summary>
        /// A new bill to the supplier with a line for each amount, taxed at GST.
        /// </summary>
        private static UIPurchaseEventPayment NewBill(IUICompanyFile companyFile, EnterPurchaseContext context, int supplierId, params decimal[] amounts)
        {
            context.FormType = EnterPurchasesFormType.PurchaseBill;
            var bill = new UIPurchaseEventPayment(context.GetCompositeObjectNewPurchaseBillContainer(null).PurchaseEvent);
            bill.SetContext(context);
            bill.Card = bill.BuildLookup<UICardLookup, ICardLookup>(supplierId);
            foreach (var amount in amounts)
            {
                // The list swaps the blank row it is handed for the line type of the new record.
                bill.Lines.AddNew();
                var line = (UIPurchaseEventLine)bill.Lines.Last();
                line.Account = Account(companyFile, context, "Purchases");
                line.Amount = amount;
                line.TaxCode = TaxCode(companyFile, context, "GST");
            }
            return bill;
        }

        [Fact]
        public void BillTotalsAndTaxComeFromItsLinesAndItIsSavedAndLoaded()
        {
            var companyFile = Start.SignIn("Bill");
            var supplier = Supplier(companyFile, "Acme Supplies");
            var context = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            var bill = NewBill(companyFile, context, supplier, 100m, 50m);

            Assert.Equal(150m, bill.SubTotal);
            Assert.Equal(15m, bill.TaxTotal);
            Assert.Equal(165m, bill.Amount.Value);

            context.SetContainerContents += args => ((PurchaseBillContainer)args.Container).PurchaseEvent = bill.BusinessObject;
            context.ProcessContainerObject();

            var reloaded = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            var saved = new UIPurchaseEventPayment(reloaded.GetPurchaseBillContainerById(context.SavedId, false, false, 0).PurchaseEvent);
            saved.SetContext(reloaded);
            Assert.Equal(supplier, context.SavedCardId);
            Assert.Equal(new[] { 100m, 50m }, saved.Lines.OfType<UIPurchaseEventLine>().Select(l => l.Amount));
            Assert.Equal(165m, saved.Amount.Value);
            Assert.Equal(165m, saved.BalanceDue);
        }

        /// <summary>
        /// Saves a new bill to the supplier with a line for each amount, taxed at GST.
        /// </summary>
        private static int SaveBill(IUICompanyFile companyFile, int supplierId, params decimal[] amounts)
        {
            var context = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            var bill = NewBill(companyFile, context, supplierId, amounts);
            context.SetContainerContents += args => ((PurchaseBillContainer)args.Container).PurchaseEvent = bill.BusinessObject;
            context.ProcessContainerObject();
            return context.SavedId;
        }

        private static UIPurchaseRegister Registered(IUICompanyFile companyFile, int purchaseId)
        {
            var context = (PurchaseRegisterContext)companyFile.GetNewContext(UIViewType.PurchaseRegister);
            var summary = context.GetAllPurchaseRegisterSummary(null, null, null).PurchaseRegisterSummaries.Single(s => s.Id == purchaseId);
            var register = new UIPurchaseRegister(summary);
            register.SetContext(context);
            return register;
        }

        private static int AccountId(IUICompanyFile companyFile, string name)
        {
            companyFile.RefreshCache(new[] { SetType.Account });
            Assert.True(companyFile.TryGetLookupData<IAccountLookup>(out var accounts));
            return accounts.Single(a => a.AccountName == name).Id;
        }

        [Fact]
        public void PayingABillLowersWhatIsOwedOnItInTheRegister()
        {
            var companyFile = Start.SignIn("PayBill");
            var supplier = Supplier(companyFile, "Acme Supplies");
            var billId = SaveBill(companyFile, supplier, 100m, 50m);
            Assert.Equal(165m, Registered(companyFile, billId).BalanceDue);

            var context = (PayBillContext)companyFile.GetNewContext(UIViewType.PayBill);
            var payment = new UIPayBillEvent(context.GetNewPayBillContainerObject(AccountId(companyFile, "Cheque Account")).PayBill);
            payment.SetContext(context);
            payment.Card = payment.BuildLookup<UICardLookup, ICardLookup>(supplier);
            var line = payment.Lines.OfType<UIPayBillEventLineInput>().Single();
            Assert.Equal(165m, line.TotalOwed);
            line.AppliedAmount = 100m;
            Assert.Equal(100m, payment.TotalApplied);

            context.SetContainerContents += args => ((PayBillContainer)args.Container).PayBill = payment.BusinessObject;
            context.ProcessContainerObject();

            var saved = context.GetPayBillContainerObjectById(context.SavedPayBillId.Value, null).PayBill;
            Assert.Equal(100m, saved.Amount.Value);
            var register = Registered(companyFile, billId);
            Assert.Equal(65m, register.BalanceDue);
            Assert.Equal(100m, register.DebitAmount);
        }
    }
}

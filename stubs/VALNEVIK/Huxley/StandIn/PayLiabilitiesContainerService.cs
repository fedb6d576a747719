// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The pay liabilities screen: a stored pay liability (or a new one) and the deductions and
    /// tax withheld from recorded pays, not reversed, that no pay liability has paid yet (a
    /// reversed one pays nothing). Saving turns the
    /// liabilities in ToPay into the event's lines (its amount is their sum), each on its
    /// category's account (or the linked one for tax and deductions), and stores it, numbered in
    /// the cheque series of the account it is paid from; it needs an
    /// account to pay from and something to pay.
    /// </summary>
    public class PayLiabilitiesContainerService : StandInContainerService<IPayLiabilitiesContainer>, IPayLiabilitiesContainerService
    {
        public PayLiabilitiesContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public bool ProcessContainer(IPayLiabilitiesContainer container, out IEnumerable<IValidationResult> validationResults, out int? updatedId)
        {
            updatedId = null;
            if (!ProcessContainer(container, out validationResults))
            {
                return false;
            }
            updatedId = container.PayLiabilityEvent.Id;
            return true;
        }

        public ICompositeObject<IPayLiabilitiesContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var container = Load(id);
            if (container == null)
            {
                return null;
            }
            var reversal = Record.Copy(container.PayLiabilityEvent);
            Record.Set(reversal, "Id", 0);
            Record.Set(reversal, "EventId", null);
            Record.Set(reversal, nameof(IPayLiabilityEvent.IsReversal), true);
            foreach (var line in reversal.Lines)
            {
                var amount = Record.Get<IMutableAmount>(line, "Amount");
                amount.Value = -amount.Value;
            }
            container.PayLiabilityEvent = reversal;
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, container, false, out _);
        }

        public void SetupAccountPropertiesById(int accountId, out IAccountBalance accountBalance, out string nextEventId)
        {
            var account = Data.Get<IAccount>(SetType.AccountSet, accountId);
            accountBalance = account == null ? null : BalancesAccountContainerService.BalanceOf(Data, account);
            nextEventId = BankingEvents.NextNumber(Data, SetType.PayLiabilityEvent, accountId);
        }

        public int IsLinesToEventDeleted(IList<int> listOfEmployeePayments)
        {
            return listOfEmployeePayments.Count(id => Data.Get<IEmployeePaymentEvent>(SetType.EmployeePaymentEvent, id) == null);
        }

        protected override IPayLiabilitiesContainer Load(int? id)
        {
            var liabilityEvent = id.HasValue ? Data.Get<IPayLiabilityEvent>(SetType.PayLiabilityEvent, id.Value) : null;
            if (id.HasValue && liabilityEvent == null)
            {
                return null;
            }
            return new PayLiabilitiesContainer
            {
                PayLiabilityEvent = liabilityEvent ?? Record.Create<IPayLiabilityEvent>(new Dictionary<string, object>
                {
                    { nameof(IPayLiabilityEvent.DateOccurred), System.DateTime.Today },
                    { nameof(IPayLiabilityEvent.Lines), new List<IBusinessObject>() },
                }),
                Liabilities = Unpaid(),
            };
        }

        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            var container = (IPayLiabilitiesContainer)entity;
            if (container.PayLiabilityEvent.AccountId == null)
            {
                yield return ValidationFinding.Error(container.PayLiabilityEvent, nameof(IPayLiabilityEvent.AccountId), RuleCode.Required);
            }
            if (!container.PayLiabilityEvent.Lines.Any() && container.ToPay.Count == 0)
            {
                yield return ValidationFinding.Error(container.PayLiabilityEvent, string.Empty, RuleCode.Required);
            }
        }

        protected override void Save(IPayLiabilitiesContainer container)
        {
            var lines = (IList<IBusinessObject>)container.PayLiabilityEvent.Lines;
            foreach (var liability in container.ToPay)
            {
                var values = new Dictionary<string, object>
                {
                    { "EmployeePaymentEventId", liability.Id },
                    { "PayrollCategoryId", liability.PayrollCategoryId },
                    { "AccountId", PayRunCalculation.Linked(Data, Data.Get<IPayrollCategory>(liability.LiabilityType == PayLiabilityType.Tax ? SetType.TaxPayrollCategory : SetType.DeductionPayrollCategory, liability.PayrollCategoryId)?.AccountId, DefaultAccountSettingType.TaxDeducationsPayableAccount) },
                    { "Amount", BankingEvents.Amount(liability.Amount) },
                };
                lines.Add(liability.LiabilityType == PayLiabilityType.Tax ? (IBusinessObject)Record.Create<IPayLiabilityEventTaxLine>(values) : Record.Create<IPayLiabilityEventDeductionLine>(values));
            }
            container.ToPay.Clear();
            container.PayLiabilityEvent = BankingEvents.Save(Data, SetType.PayLiabilityEvent, container.PayLiabilityEvent);
        }

        /// <summary>
        /// One liability per deduction and tax line of each recorded pay that no stored pay
        /// liability line pays.
        /// </summary>
        private IList<IPayLiabilitySummary> Unpaid()
        {
            var paid = new HashSet<(int, int)>(Data.List<IPayLiabilityEvent>(SetType.PayLiabilityEvent)
                .SelectMany(e => e.Lines.Select(l => (Key: (Record.Get<int>(l, "EmployeePaymentEventId"), Record.Get<int>(l, "PayrollCategoryId")), Count: e.IsReversal ? -1 : 1)))
                .GroupBy(p => p.Key)
                .Where(g => g.Sum(p => p.Count) > 0)
                .Select(g => g.Key));
            var liabilities = new List<IPayLiabilitySummary>();
            foreach (var payment in PayRunCalculation.StandingPays(Data))
            {
                var employee = Data.Get<ICard>(CardService.Cards, payment.CardId ?? 0)?.Name;
                foreach (var line in payment.Lines.OfType<IEmployeePaymentEventFinancialLine>())
                {
                    var tax = line as IEmployeePaymentEventTaxLine;
                    var deduction = line as IEmployeePaymentEventDeductionLine;
                    var categoryId = tax?.TaxPayrollCategoryId ?? deduction?.DeductionPayrollCategoryId ?? 0;
                    if ((tax == null && deduction == null) || paid.Contains((payment.Id, categoryId)))
                    {
                        continue;
                    }
                    var category = tax != null ? (IPayrollCategory)Data.Get<ITaxPayrollCategory>(SetType.TaxPayrollCategory, categoryId) : Data.Get<IDeductionPayrollCategory>(SetType.DeductionPayrollCategory, categoryId);
                    liabilities.Add(Record.Create<IPayLiabilitySummary>(new Dictionary<string, object>
                    {
                        { "Id", payment.Id },
                        { nameof(IPayLiabilitySummary.PayrollCategoryName), category?.Description },
                        { nameof(IPayLiabilitySummary.EmployeeName), employee },
                        { nameof(IPayLiabilitySummary.Amount), -line.Amount.Value },
                        { nameof(IPayLiabilitySummary.CardId), payment.CardId ?? 0 },
                        { nameof(IPayLiabilitySummary.PayrollCategoryId), categoryId },
                        { nameof(IPayLiabilitySummary.LiabilityType), tax != null ? PayLiabilityType.Tax : PayLiabilityType.Deduction },
                        { nameof(IPayLiabilitySummary.DateOccurred), payment.DateOccurred },
                    }));
                }
            }
            return liabilities;
        }
    }
}

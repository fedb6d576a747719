/*
 * Wraps a payroll category lookup row and turns it into the matching category facade on demand.
 * GetUIEntityFromLookup uses the row's category type to pick a service, an entity interface and a
 * facade type. It builds the facade by Id on the first call and caches it. TypeText maps the type
 * to a display heading, folding the group and superannuation kinds into broader headings.
 */
using System;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;


namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{
    public class UIPayrollCategoriesLookup : UIObject<IPayrollCategoriesLookup>, IDomainObjectLookup
    {
        /// <summary>
        /// Holds the cached facade. It stays null for types with no branch below, StatePayrollTax
        /// among them, so those lookups return null on every call.
        /// </summary>
        private UIPayrollCategoryBase domainObject;
        public UIPayrollCategoriesLookup(IPayrollCategoriesLookup obj) : base(obj)
        {}

        public int Id{ get{return BusinessObject.Id;}}
        public string Description{get { return BusinessObject.Description; }}
        public PayrollCategoryType Type{get{return BusinessObject.Type;}}
        /// <summary>
        /// Type is converted to a short and widened to int for GetPayrollTypeName. For example,
        /// Wages gives "Wages", and a type with no case there throws ArgumentOutOfRangeException.
        /// </summary>
        public string TypeText {get{return GetPayrollTypeName(Convert.ToInt16(Type));}}

        public IUIEntity GetUIEntityFromLookup()
        {
            if (domainObject == null)
            {
                // Rows of the Wages type are built as UIHourlyWagesPayrollCategory. The
                // HourlyGroup and WagesGroup kinds have their own branches below.
                if (BusinessObject.Type == PayrollCategoryType.Wages)
                    domainObject = BuildUIObject<IIntWagesPayrollCategoryService, IWagesPayrollCategory, UIHourlyWagesPayrollCategory>(BusinessObject.Id);
                else if (BusinessObject.Type == PayrollCategoryType.Deduction)
                    domainObject = BuildUIObject<IIntDeductionPayrollCategoryService, IDeductionPayrollCategory, UIDeductionPayrollCategory>(BusinessObject.Id);
                else if (BusinessObject.Type == PayrollCategoryType.Expenses)
                    domainObject = BuildUIObject<IIntExpensePayrollCategoryService, IExpensePayrollCategory, UIExpensePayrollCategory>(BusinessObject.Id);
                else if (BusinessObject.Type == PayrollCategoryType.Entitlements)
                    domainObject = BuildUIObject<IIntEntitlementPayrollCategoryService, IEntitlementPayrollCategory, UIEntitlementPayrollCategory>(BusinessObject.Id);
                else if (BusinessObject.Type == PayrollCategoryType.HourlyGroup)
                    domainObject = BuildUIObject<IIntHourlyGroupPayrollCategoryService, IHourlyGroupPayrollCategory, UIHourlyGroupPayrollCategory>(BusinessObject.Id);
                else if (BusinessObject.Type == PayrollCategoryType.WagesGroup)
                    domainObject = BuildUIObject<IIntWagesGroupPayrollCategoryService, IWagesGroupPayrollCategory, UIWagesGroupPayrollCategory>(BusinessObject.Id);
                else if (BusinessObject.Type == PayrollCategoryType.SuperannuationDeductionAfterTax)
                    domainObject = BuildUIObject<IIntSuperannuationDeductionAfterTaxPayrollCategoryService, ISuperannuationDeductionAfterTaxPayrollCategory,
                            UISuperannuationDeductionAfterTaxPayrollCategory>(BusinessObject.Id);
                else if (BusinessObject.Type == PayrollCategoryType.SuperannuationDeductionBeforeTax)
                    domainObject = BuildUIObject<IIntSuperannuationDeductionBeforeTaxPayrollCategoryService, ISuperannuationDeductionBeforeTaxPayrollCategory,
                            UISuperannuationDeductionBeforeTaxPayrollCategory>(BusinessObject.Id);
                else if (BusinessObject.Type == PayrollCategoryType.SuperannuationExpense)
                    domainObject = BuildUIObject<IIntSuperannuationExpensePayrollCategoryService, ISuperannuationExpensePayrollCategory,
                            UISuperannuationExpensePayrollCategory>(BusinessObject.Id);
            }
            return domainObject;
        }

        /// <summary>
        /// Maps a type to its heading. HourlyGroup and WagesGroup both read as "Wages", the three
        /// superannuation kinds as "Superannuation", and StatePayrollTax as "Taxes". Any other
        /// value throws, so a new category type needs a case here before TypeText is read.
        /// </summary>
        static string GetPayrollTypeName(int type)
        {
            switch ((PayrollCategoryType)type)
            {
                case PayrollCategoryType.Wages: return "Wages";
                case PayrollCategoryType.Deduction: return "Deduction";
                case PayrollCategoryType.Entitlements: return "Entitlements";
                case PayrollCategoryType.Expenses: return "Expenses";
                case PayrollCategoryType.HourlyGroup: return "Wages";
                case PayrollCategoryType.StatePayrollTax: return "Taxes";
                case PayrollCategoryType.WagesGroup: return "Wages";
                // These three cases fall through to share the one "Superannuation" label.
                case PayrollCategoryType.SuperannuationExpense:
                case PayrollCategoryType.SuperannuationDeductionBeforeTax:
                case PayrollCategoryType.SuperannuationDeductionAfterTax:
                return "Superannuation";
                default: throw new ArgumentOutOfRangeException("type");
            }
        }

        public override int? GetIdentity()
        {
            return Id;
        }
    }
}

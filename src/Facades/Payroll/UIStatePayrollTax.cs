/*
 * Edits one state payroll tax setting, and most values pass straight through to the business
 * object. It also keeps a UI list of taxable payroll categories in step with the business object's
 * category refs. The list is built lazily from the service's allowable categories, and a row is
 * marked selected when the business object already holds a matching ref. Changes flow back through
 * SetTaxablePayrollCategories or PrepareForUpdate. These clear the business object's refs and add
 * fresh refs for the selected rows only.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Domain.PayrollAU.StatePayrollTax;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;


namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{
    public class UIStatePayrollTax : UIEntity<IStatePayrollTax>
    {
        /// <summary>
        /// Null until the list is first built or set. PrepareForUpdate and
        /// IsTaxablePayrollCategoryGenerated treat null as "no list produced yet".
        /// </summary>
        private IList<UITaxablePayrollCategory> _taxablePayrollCategories;


        public UIStatePayrollTax(IStatePayrollTax statePayrollTax) : base(statePayrollTax)
        {}

        public StateAndTerritory State
        {
            get { return BusinessObject.State; }
            set { BusinessObject.State = value; }
        }

        public string RegistrationNumber
        {
            get { return BusinessObject.RegistrationNumber; }
            set { BusinessObject.RegistrationNumber = value; }
        }

        public string GroupNumber
        {
            get { return BusinessObject.GroupNumber; }
            set { BusinessObject.GroupNumber = value; }
        }


        public decimal TaxableWagesExceedAmount
        {
            get { return BusinessObject.TaxableWagesExceedAmount; }
            set { BusinessObject.TaxableWagesExceedAmount = value; }
        }

        [BusinessEntityPropertyMapping("TaxableWagesExceedAmount")]
        public string TaxableWagesExceedAmountText
        {
            // Uses the "c2" currency format of the current culture, so under an en-AU culture 1500
            // shows as $1,500.00.
            get { return BusinessObject.TaxableWagesExceedAmount.ToString("c2"); }
        }

        public decimal TaxableWagesExceptionAmount
        {
            get { return BusinessObject.TaxableWagesExceptionAmount; }
            set { BusinessObject.TaxableWagesExceptionAmount = value; }
        }

        public decimal DeductionReducedByAmount
        {
            get { return BusinessObject.DeductionReducedByAmount; }
            set { BusinessObject.DeductionReducedByAmount = value; }
        }

        public decimal DeductionReducedForEveryAmount
        {
            get { return BusinessObject.DeductionReducedForEveryAmount; }
            set { BusinessObject.DeductionReducedForEveryAmount = value; }
        }

        public decimal PayrollTaxRatePercentage
        {
            get { return BusinessObject.PayrollTaxRatePercentage; }
            set { BusinessObject.PayrollTaxRatePercentage = value; }
        }

        public decimal FringeBenefits
        {
            get { return BusinessObject.FringeBenefits; }
            set { BusinessObject.FringeBenefits = value; }
        }

        public decimal ContractorsPayments
        {
            get { return BusinessObject.ContractorsPayments; }
            set { BusinessObject.ContractorsPayments = value; }
        }

        public decimal OtherFees
        {
            get { return BusinessObject.OtherFees; }
            set { BusinessObject.OtherFees = value; }
        }

        /// <summary>
        /// Each read makes a new CreateService call through the context, and nothing is cached in
        /// this class.
        /// </summary>
        private IIntStatePayrollTaxService StatePayrollTaxService { get { return ((IServiceCreator)Context).CreateService<IIntStatePayrollTaxService>(false); } }
        private IStatePayrollTaxContainerService StatePayrollTaxContainerService
        {
            get { return ((IServiceCreator)Context).CreateService<IStatePayrollTaxContainerService>(false); }
        }

        [BusinessEntityPropertyMapping("TaxablePayrollCategories")]
        public IList<UITaxablePayrollCategory> TaxablePayrollCategories
        {
            get
            {
                // The list is built on the first read only. Later reads return the cached list
                // even if the business object's refs have changed since.
                if (_taxablePayrollCategories == null)
                {
                    ConstructTaxablePayrollCategories(StatePayrollTaxService.GetAllAllowableTaxablePayrollCategories(),
                                                      ((IStatePayrollTaxService)StatePayrollTaxService).GetNewStatePayrollTaxPayrollCategoryRef());
                }
                return _taxablePayrollCategories;
            }
        }

        /// <summary>
        /// Replaces the cached list with one row per allowable category, in the order the summaries
        /// arrive. Each row's Selected value depends on how Contains compares the probe ref with
        /// the existing refs.
        /// </summary>
        public void ConstructTaxablePayrollCategories(IEnumerable<IStatePayrollTaxPayrollCategorySummary> allowablePayrollCategorySummaries,
            IStatePayrollTaxPayrollCategoryRef newCategoryRef)
        {
            _taxablePayrollCategories = new List<UITaxablePayrollCategory>();
            IList<IStatePayrollTaxPayrollCategoryRef> existingRefs = BusinessObject.TaxablePayrollCategories;

            foreach (IStatePayrollTaxPayrollCategorySummary summary in allowablePayrollCategorySummaries)
            {
                // The probe is overwritten with each summary's id and type and is only compared,
                // never added, so one object serves every row.
                newCategoryRef.PayrollCategoryId = summary.PayrollCategoryId;
                newCategoryRef.PayrollCategoryTypeEnum = summary.PayrollCategoryTypeEnum;

                _taxablePayrollCategories.Add(new UITaxablePayrollCategory(summary.PayrollCategoryId, 
                                                                           summary.PayrollCategoryTypeEnum, 
                                                                           summary.Description,
                                                                           existingRefs.Contains(newCategoryRef)));
            }

        }

        /// <summary>
        /// Set this method as the data source for ui data
        /// this.FacadeMediator.AddUIDataSource<VALNEVIK.Huxley.UI.Model.Facades.Payroll.UIStatePayrollTax>(state => state.SetTaxablePayrollCategories);
        /// Otherwise, IList<UITaxablePayrollCategory> may not get changed.
        /// </summary>
        public void SetTaxablePayrollCategories(IList<UITaxablePayrollCategory> value, IEnumerable<IStatePayrollTaxPayrollCategoryRef> newPayrollCategoryRefs = null)
        {
            // The given list becomes the facade's own list, and the business object's refs are
            // rebuilt from it at once.
            _taxablePayrollCategories = value;
            UpdateBusinessObjectPayrollCategories(newPayrollCategoryRefs);
        }

        /// <summary>
        /// This method should only be used if the facade has not been set in a view (hence not updated taxable payroll categories)
        /// </summary>>
        public void PrepareForUpdate()
        {
            // With no list built, the business object's refs are left as they are. Calling the
            // update here would clear them and add nothing back.
            if (_taxablePayrollCategories == null)
            {
                return;
            }
            UpdateBusinessObjectPayrollCategories();
        }

        public bool IsTaxablePayrollCategoryGenerated
        {
            get
            {
                // The field is checked first so that reading this property does not start the lazy
                // build through the getter.
                return _taxablePayrollCategories != null && TaxablePayrollCategories.Count > 0;
            }
        }

        /// <summary>
        /// Clears the business object's refs, then adds one ref per selected row in list order.
        /// Without supplied refs, the container service is asked for exactly as many as there are
        /// selected rows. Supplied refs must number at least the selected count, or ElementAt
        /// throws. An empty or unbuilt list leaves the refs cleared.
        /// </summary>
        private void UpdateBusinessObjectPayrollCategories(IEnumerable<IStatePayrollTaxPayrollCategoryRef> newPayrollCategoryRefs = null)
        {
            BusinessObject.TaxablePayrollCategories.Clear();

            if (IsTaxablePayrollCategoryGenerated)
            {
                // Where is deferred, so both Count() and the loop below enumerate the list, and
                // Selected must not change in between.
                var selectedCategories = TaxablePayrollCategories.Where(e => e.Selected);

                if (newPayrollCategoryRefs == null)
                {
                    newPayrollCategoryRefs = StatePayrollTaxContainerService.GetNewStatePayrollTaxPayrollCategoryRef(selectedCategories.Count());
                }
                

                int count = 0;
                foreach (UITaxablePayrollCategory item in selectedCategories)
                {

                    // Example: with rows A, B and C and only A and C selected, A fills ref 0 and C
                    // fills ref 1.
                    IStatePayrollTaxPayrollCategoryRef newPayrollRef = newPayrollCategoryRefs.ElementAt(count);
                    newPayrollRef.PayrollCategoryId = item.PayrollCategoryId;
                    newPayrollRef.PayrollCategoryTypeEnum = item.PayrollCategoryType;
                    
                    BusinessObject.TaxablePayrollCategories.Add(newPayrollRef);
                    count++;
                }
            }
        }

    }
}

/*
 * Adapts a financial template line for a grid. The payroll category id passes through to the
 * business object, and job allocations are exposed straight from the business object's list.
 * Description and both STP categories are resolved by searching the injected reference data for
 * the line's payroll category id, then cached.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIEmployeePaymentTemplateLine :
        UIEmployeePaymentTemplateFinancialLine,
        IUIEntity<IEmployeePaymentTemplateLine>
    {
        private string _description;
        private STPCategory _stp2Category;
        private STPCategory _stpCategory;

        public UIEmployeePaymentTemplateLine(IEmployeePaymentTemplateLine detailsLine)
            : base(detailsLine)
        {
        }

        /// <summary>
        /// The as-cast yields null if the wrapped object is not an IEmployeePaymentTemplateLine,
        /// and every member here that reads BusinessObject would then throw.
        /// </summary>
        public new IEmployeePaymentTemplateLine BusinessObject => base.BusinessObject as IEmployeePaymentTemplateLine;

        /// <summary>
        /// Returns 1 where the base class returns 0.
        /// </summary>
        public override int LogicalOrder => 1;

        /// <summary>
        /// The business object's own list is returned, so adding or removing allocations through it
        /// changes the business object.
        /// </summary>
        public IList<IEmployeePaymentTemplateFinancialLineJobAllocation> JobAllocation
            => BusinessObject.JobAllocationList;

        public override int PayrollCategoryId
        {
            get => BusinessObject.PayrollCategoryId;
            set => BusinessObject.PayrollCategoryId = value;
        }

        public override string Description
        {
            get
            {
                // Null means "not resolved". If no category matches, the field stays null, the
                // search repeats on each read, and the getter returns null rather than the base's
                // empty string.
                if (_description == null)
                {
                    var item = ReferenceDataContainer.PayrollCategories.Values.FirstOrDefault(a => a.Id == BusinessObject.PayrollCategoryId);
                    if (item != null)
                        _description = item.Description;
                }

                return _description;
            }
        }

        public override STPCategory StpCategory
        {
            get
            {
                // 0 marks "not resolved". A category whose StpCategory is 0 is searched again on
                // each read, and a cached value survives later changes to PayrollCategoryId.
                if (_stpCategory != 0)
                    return _stpCategory;

                var item = ReferenceDataContainer.PayrollCategories.Values.FirstOrDefault(a => a.Id == BusinessObject.PayrollCategoryId);
                if (item != null)
                    _stpCategory = item.StpCategory;

                return _stpCategory;
            }
        }

        public override STPCategory Stp2Category
        {
            get
            {
                if (_stp2Category != 0)
                    return _stp2Category;

                var item = ReferenceDataContainer.PayrollCategories.Values.FirstOrDefault(a => a.Id == BusinessObject.PayrollCategoryId);
                if (item != null)
                    _stp2Category = item.Stp2Category;

                return _stp2Category;
            }
        }

        public void InjectBusinessObject(IEmployeePaymentTemplateLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }
    }
}

/*
 * Presents one deduction line of an employee payment template, showing its amount with the sign
 * flipped. Its description and STP categories come from the payroll categories in the injected
 * reference data, matched by DeductionPayrollCategoryId. Only the Amount and Job grid columns take
 * focus.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
  public class UIEmployeePaymentTemplateDeductionLine : UIEmployeePaymentTemplateFinancialLine, IUIEntity<IEmployeePaymentTemplateDeductionLine>
  {
    private string _description;

    private STPCategory _stpCategory;
    private STPCategory _stp2Category;

    /// <summary>
    /// Created once per line object; the Lazy holds the iterator itself, so each CanFocus call runs
    /// GetFocusablePropertyNames again.
    /// </summary>
    private readonly Lazy<IEnumerable<string>> _activeColumns = new Lazy<IEnumerable<string>>(GetFocusablePropertyNames);

    public UIEmployeePaymentTemplateDeductionLine(IEmployeePaymentTemplateDeductionLine detailsLine)
      : base(detailsLine)
    {
    }

    /// <summary>
    /// Hides the base property with the deduction type; the as-cast yields null if the base object
    /// is another line type.
    /// </summary>
    public new IEmployeePaymentTemplateDeductionLine BusinessObject
    {
      get { return base.BusinessObject as IEmployeePaymentTemplateDeductionLine; }
    }

    public new void InjectBusinessObject(IEmployeePaymentTemplateDeductionLine businessObject)
    {
      base.InjectBusinessObject(businessObject);
    }

    public override int LogicalOrder
    {
      get { return 3; }
    }

    [MultiCurrencyAmountMapping("AmountMutable")]
    public override decimal Amount
    {
      // The base holds the negative of what is shown: entering 50 sets base.Amount to -50, and
      // reading it back gives 50.
      get { return -base.Amount; }
      set
      {
        base.Amount = -value;
      }
    }

    public int DeductionPayrollCategoryId
    {
      get
      {
        return BusinessObject.DeductionPayrollCategoryId;
      }
      set
      {
        BusinessObject.DeductionPayrollCategoryId = value;
      }
    }

    /// <summary>
    /// Cached after the first read; the indexer needs the reference container to be set and the
    /// category id to be present in it.
    /// </summary>
    public override string Description
    {
      get
      {
        // Attempt some caching
        if (_description == null)
          _description = this.ReferenceDataContainer.PayrollCategories[BusinessObject.DeductionPayrollCategoryId].Description;
        return _description;
      }
    }

    public override STPCategory StpCategory
    {
      get
      {
        // Attempt some caching
        if (_stpCategory != STPCategory.Unknown)
          return _stpCategory;

        // Unknown serves as the empty marker, so if no category matches, or the category's own
        // value is Unknown, the search runs again on every read.
        var payrollCategory = ReferenceDataContainer.PayrollCategories.Values.FirstOrDefault(a => a.Id == BusinessObject.DeductionPayrollCategoryId);
        if (payrollCategory != null)
        {
          _stpCategory = payrollCategory.StpCategory;
        }
        return _stpCategory;
      }
    }

    public override STPCategory Stp2Category
    {
      get
      {
        // Attempt some caching
        if (_stp2Category != STPCategory.Unknown)
          return _stp2Category;

        // Same caching as StpCategory, applied to the second STP category.
        var payrollCategory = ReferenceDataContainer.PayrollCategories.Values.FirstOrDefault(a => a.Id == BusinessObject.DeductionPayrollCategoryId);
        if (payrollCategory != null)
        {
          _stp2Category = payrollCategory.Stp2Category;
        }
        return _stp2Category;
      }
    }

    public override bool CanFocus(string gridColumnFieldName)
    {
      // For example, "Amount" gives true and any column name not in the list gives false.
      return _activeColumns.Value.Contains(gridColumnFieldName);
    }

    /// <summary>
    /// The names come from the lambdas, so they follow any rename of Amount or Job.
    /// </summary>
    private static IEnumerable<string> GetFocusablePropertyNames()
    {
      yield return ObjectDescriber.GetName<UIEmployeePaymentTemplateDeductionLine, decimal>(line => line.Amount);
      yield return ObjectDescriber.GetName<UIEmployeePaymentTemplateDeductionLine, string>(line => line.Job);
    }
  }
}

/*
 * Wraps an allocation business object for UI binding. Allocation type and amount pass straight
 * through to the wrapped object, while the calculated amount lives only in this wrapper and raises
 * a binding change when it changes. Banking details are wrapped on first read and cached, and
 * setting them replaces both the cached wrapper and the business object's reference.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Model.Payroll;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIEmployeePaymentTemplateAllocation : UIEntity<IEmployeePaymentTemplateAllocation>
    {
        #region Fields

        private decimal _calculatedAmount;

        private UIBankingDetails _bankingDetails;

        #endregion

        #region Constructor

        public UIEmployeePaymentTemplateAllocation(IEmployeePaymentTemplateAllocation employeePaymentTemplateAllocation)
            : base(employeePaymentTemplateAllocation)
        {
        }

        #endregion

        #region Properties

        [SecondaryValidationPropertyMapping("AllocationAmount")]
        public AllocationType AllocationType
        {
            get { return BusinessObject.AllocationType; }
            set { BusinessObject.AllocationType = value; }
        }

        public decimal AllocationAmount
        {
            get { return BusinessObject.AllocationAmount; }
            set { BusinessObject.AllocationAmount = value; }
        }

        public decimal CalculatedAmount
        {
            get { return _calculatedAmount; }
            set
            {
                // Equal values return early, so setting 12.50 twice raises only one change
                // notification.
                if (_calculatedAmount == value)
                    return;

                _calculatedAmount = value;
                InvokeBindingPropertyChanged(ObjectDescriber.GetName(() => CalculatedAmount));
            }
        }

        [BusinessEntityPropertyMapping("BankingDetails")]
        public UIBankingDetails BankingDetails
        {
            get
            {
                if (_bankingDetails == null)
                {
                    // The wrapper is built once and cached, so a later change to
                    // BusinessObject.BankingDetails made directly on the business object is not
                    // picked up here.
                    _bankingDetails = BuildUIObject<IBankingDetails, UIBankingDetails>(BusinessObject.BankingDetails);
                }

                return _bankingDetails;
            }
            set
            {
                // The cached wrapper is replaced first. The business object is then pointed at the
                // wrapper's own object so the two stay in step. A null value is not accepted
                // because value.BusinessObject is read without a check.
                _bankingDetails = value;
                BusinessObject.BankingDetails = value.BusinessObject;
            }
        }

        #endregion
    }
}

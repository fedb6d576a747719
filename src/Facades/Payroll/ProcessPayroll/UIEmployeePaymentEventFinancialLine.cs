/*
 * Base for money-bearing payment lines. It maps account id, amount and job allocations onto the
 * financial business object. Amount reads and writes through a mutable-amount wrapper. Subclasses
 * override Amount to flip the sign or read the stored amount directly. Account number and name
 * come from the Account inherited from the line base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using System.Collections;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
using VALNEVIK.Huxley.UI.Model.Facades.TaxTables;
using VALNEVIK.Huxley.UI.Core;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
    public class UIEmployeePaymentEventFinancialLine : UIEmployeePaymentEventLineBase
    {


        #region Constructors

        public UIEmployeePaymentEventFinancialLine() : base()
        {
        }

        public UIEmployeePaymentEventFinancialLine(IEmployeePaymentEventFinancialLine detailsLine) : base(detailsLine)
        {
        }

        #endregion

        #region Non-Mapped Properties

        public new IEmployeePaymentEventFinancialLine BusinessObject { get { return base.BusinessObject as IEmployeePaymentEventFinancialLine; } }

        #endregion

        #region Methods

        public new void InjectBusinessObject(IEmployeePaymentEventFinancialLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        #endregion
        #region Standard Payment Fields

        public override int AccountId { get { return BusinessObject.AccountId; } set { BusinessObject.AccountId = value; } }
        /// <summary>
        /// Builds a new wrapper over BusinessObject.Amount on each read; nothing here caches it.
        /// </summary>
        public IUIMutableAmount AmountMutable
        {
            get
            {
                return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Amount);
            }
        }

        [MultiCurrencyAmountMapping("AmountMutable")]
        public override decimal Amount { get { return AmountMutable.Value; } set { AmountMutable.Value = value; } }
        public override string AccountNumber { get { return Account.DisplayAccountText; } }
        public override string AccountName { get { return Account.AccountName; } }
        public IList<IEmployeePaymentEventFinancialLineJobAllocation> JobAllocationList { get { return BusinessObject.JobAllocationList; } }
        /// <summary>
        /// With two or more allocations this shows "Selected..."; with exactly one it looks up that
        /// job's number; with none it gives null.
        /// </summary>
        public override string Job { get { return JobAllocationList.Count() > 1 ? "Selected..." : (JobAllocationList.Count()) == 1 ? this.BuildLookup<UIJobLookup, IJobLookup>(JobAllocationList.Single().JobId).JobNumber : null; } }
        #endregion


    }
}

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
    using VALNEVIK.Huxley.API.Core.Validation;
    using VALNEVIK.Huxley.API.Database;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Entities.PayrollAU;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.API.Validation.PayrollAU.EmployeePaymentEventPayLines;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
    using VALNEVIK.Huxley.UI.Resources;
    using System.ComponentModel;

    /// <summary>
    /// Wrapper class for IEmployeePaymentEventLineBase.
    /// </summary>
    public class UIEmployeePaymentEventLineBase : UIEntity<IEmployeePaymentEventLineBase>, IUIEmployeePaymentEventLineBase
    {
        /// <summary>
        /// The account being debited or credited.
        /// </summary>
        private UIAccount _account;

        /// <summary>
        /// Initializes a new instance of the <see cref="UIEmployeePaymentEventLineBase" /> class.
        /// </summary>
        public UIEmployeePaymentEventLineBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UIEmployeePaymentEventLineBase" /> class.
        /// </summary>
        /// <param name="employeePaymentEventLineBase"> The employee payment event line base. </param>
        public UIEmployeePaymentEventLineBase(IEmployeePaymentEventLineBase employeePaymentEventLineBase)
            : base(employeePaymentEventLineBase)
        {
        }

        /// <summary>
        ///  Gets or sets a value indicating whether the pay line can be added to the pay event.
        /// </summary>
        [DefaultValue(true)]
        public virtual bool AllowAdd { get; set; }

        /// <summary>
        /// Gets the group label of the line in the pay category list.
        /// </summary>
        public virtual string GroupLabel
        {
            get
            {
                // Subclasses override the group label and order to move their lines into other
                // sections of the list.
                return Languages.StandardPay_Group_Default;
            }
        }

        /// <summary>
        /// Gets the group order of the line in the pay category list.
        /// A lower Group Order will be displayed before a higher Group value.
        /// A lower Logical Order will be displayed before a higher Logical Order.
        /// </summary>
        public virtual int GroupOrder
        {
            get
            {
                return 10;
            }
        }
        
        /// <summary>
        /// Gets the logical order of the line in the pay category list.
        /// A lower Group Order will be displayed before a higher Group value.
        /// A lower Logical Order will be displayed before a higher Logical Order.
        /// </summary>
        public virtual int LogicalOrder
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the type of the line.
        /// </summary>
        public ProcessPayroll.ARLive.EmployeePaymentTemplateLineTypes LineType
        {
            // Every line reports the same type, as this property is not virtual.
            get { return ProcessPayroll.ARLive.EmployeePaymentTemplateLineTypes.SalaryWages; }
        }

        /// <summary>
        /// Gets or sets the Payroll Category Id.
        /// </summary>
        public virtual int PayrollCategoryId { get; set; }

        /// <summary>
        /// Gets or sets the Payroll Category.
        /// </summary>
        public virtual UIPayrollCategory PayrollCategory { get; set; }

        /// <summary>
        /// Gets the Payroll Category Description.
        /// </summary>
        public virtual string Description
        {
            get
            {
                // Throws when no payroll category has been resolved.
                return this.PayrollCategory.Description;
            }
        }

        /// <summary>
        /// Gets or sets the id of the account that is debited or credited.
        /// </summary>
        public virtual int AccountId { get; set; }

        /// <summary>
        /// Gets or sets the account that is debited or credited.
        /// </summary>
        [BusinessEntityPropertyMapping("AccountId")]
        public virtual UIAccount Account
        {
            // Cached on first read; a later change of AccountId alone does not refresh it.
            get
            {
                if (this._account == null)
                {
                    this._account = BuildUIObject<IAccountService, IAccount, UIAccount>(AccountId);
                }

                return this._account;
            }
            set
            {
                // Null clears the cache but keeps AccountId, so the next read rebuilds from the
                // old id.
                this._account = value;

                if (value != null)
                {
                    this.AccountId = value.Id;
                }
            }
        }

        /// <summary>
        /// Gets or sets the amount of the line.
        /// </summary>
        public virtual decimal Amount { get; set; }

        /// <summary>
        /// Gets the account number or code for the line.
        /// </summary>
        public virtual string AccountNumber
        {
            get
            {
                // Throws when Account resolves to null.
                return this.Account.DisplayAccountText;
            }
        }

        /// <summary>
        /// Gets the account name or description for the line.
        /// </summary>
        public virtual string AccountName
        {
            get
            {
                return this.Account.AccountName;
            }
        }

        /// <summary>
        /// Gets or sets the hours for the line.
        /// </summary>
        public virtual decimal? Hours { get; set; }

        /// <summary>
        /// Gets the job of the line.		
        /// </summary>
        public virtual string Job
        {
            get { return null; }
        }

        /// <summary>
        /// Always false, and assignments are discarded, so property change notifications are never
        /// suppressed for pay lines.
        /// </summary>
        public override bool SuppressUIPropertyChanged
        {
            get
            {
                return false;
            }

            set
            {
            }
        }
    }
}

/*
 * Base for editable payroll category facades: it links the category to an account and tracks which
 * employees are linked to it. The employee selection is loaded once through the abstract
 * GetInitialSelectedEmployees and kept as the original. Each later assignment is compared with
 * that original to produce AddLinkedEmployees and RemoveLinkedEmployees. ResetLinkedEmployeesCache
 * drops all of this so the next read reloads, and subclasses can supply a list of employees to
 * disable through GetLinkedEmployeesDisableList.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    public abstract class UIPayrollCategory : UIPayrollCategoryBase
    {
        /// <summary>
        /// Cache for Account, built from AccountId on first read.
        /// </summary>
        private UIAccount _account;
        
        /// <summary>
        /// The selection as last set; it stays null until SelectedLinkedEmployees is first read or
        /// set.
        /// </summary>
        private ReadOnlyCollection<int> _currentSelected;

        /// <summary>
        /// The selection as first loaded, used as the baseline for the add and remove sets.
        /// </summary>
        private ReadOnlyCollection<int> _originalSelected;

        public UIPayrollCategory(IPayrollCategory payrollCategory)
            : base(payrollCategory)
        {
        }

        new public IPayrollCategory BusinessObject 
        {
            get
            {
                return base.BusinessObject as IPayrollCategory; 
            }
        }
        
        public int? AccountId
        {
            get { return BusinessObject.AccountId; }
            set { BusinessObject.AccountId = value; }
        }

        [BusinessEntityPropertyMapping("AccountId")]
        public UIAccount Account
        {
            get
            {
                if (_account == null)
                {
                    // Built through the account service from the stored id.
                    _account = BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.AccountId);
                }

                return _account;
            }
            set
            {
                _account = value;
                // Assigning null clears the stored AccountId as well as setting the cache to null.
                if (value != null)
                {
                    BusinessObject.AccountId = value.Id;
                }
                else
                {
                    BusinessObject.AccountId = null;
                }
            }
        }

        private IIntEmployeePayrollDetailsService EmpPayrollService
        {
            get
            {
                return this.Context.CreateService<IIntEmployeePayrollDetailsService>();
            }
        }

        /// <summary>
        /// Recomputed through the employee payroll details service on every read; nothing is
        /// cached.
        /// </summary>
        public virtual ReadOnlyCollection<int> LinkedEmployeesDisableList
        {
            get
            {
                return GetLinkedEmployeesDisableList(this.EmpPayrollService);
            }
        }
        
        public ReadOnlyCollection<int> SelectedLinkedEmployees
        {
            get
            {
                // On first read, a saved category loads its current employees and a new one starts
                // empty; that list also becomes the original that later assignments are compared
                // with.
                if (this._currentSelected == null)
                {
                    if (!this.IsNew)
                    {
                        this._currentSelected = this.GetInitialSelectedEmployees(this.EmpPayrollService);
                    }
                    else
                    {
                        this._currentSelected = new List<int>().AsReadOnly();
                    }
                    this._originalSelected = this._currentSelected;
                }
                return this._currentSelected;
            }
            set
            {
                // The sets are only worked out once the original has been loaded; a set before any
                // read stores the value and produces no add or remove sets. Example: original {1,
                // 2, 3} and new {2, 3, 4} give Remove {1} and Add {4}. Except is deferred, so the
                // sets are evaluated when they are enumerated.
                if (this._originalSelected != null)
                {
                    this.RemoveLinkedEmployees = this._originalSelected.Except(value);
                    this.AddLinkedEmployees = value.Except(this._originalSelected);
                }
                this._currentSelected = value;
            }
        }

        public IEnumerable<int> RemoveLinkedEmployees { get; set; }

        public IEnumerable<int> AddLinkedEmployees { get; set; }

        /// <summary>
        /// Also clears the pending add and remove sets, so a set made after the reset but before a
        /// new read produces none.
        /// </summary>
        public void ResetLinkedEmployeesCache()
        {
            this._currentSelected = null;
            this._originalSelected = null;
            this.RemoveLinkedEmployees = null;
            this.AddLinkedEmployees = null;
        }
        
        protected abstract ReadOnlyCollection<int> GetInitialSelectedEmployees(IIntEmployeePayrollDetailsService payrollDetailsService);


        /// <summary>
        /// Default: no employees are disabled.
        /// </summary>
        protected virtual ReadOnlyCollection<int> GetLinkedEmployeesDisableList(IIntEmployeePayrollDetailsService payrollDetailsService)
        {
            return new List<int>().AsReadOnly();
        }
    }
}

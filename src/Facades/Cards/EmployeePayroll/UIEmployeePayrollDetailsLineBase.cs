/*
 * Base facade for one line of an employee's payroll details, supplying defaults that typed line
 * subclasses override: group label and order, logical order, and a null payroll category. Amount,
 * JobId, Hours and PayrollCategoryId are plain values held on this object unless a subclass maps
 * them onto its business object. The parent details facade is not set by the constructor but later
 * through InjectParentBusinessObject.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll
{
    public class UIEmployeePayrollDetailsLineBase : UIEntity<IEmployeePayrollDetailsLineBase>
    {
        private UIEmployeePayrollDetails _employeePayrollDetails;
        private UIJob _job;

        protected UIEmployeePayrollDetails EmployeePayrollDetail
        {
            get { return _employeePayrollDetails; }
        }

        public UIEmployeePayrollDetailsLineBase(IEmployeePayrollDetailsLineBase detailsLineBase)
            : base(detailsLineBase)
        {
        }

        public virtual void InjectParentBusinessObject(UIEmployeePayrollDetails _parentBusinessObject)
        {
            _employeePayrollDetails = _parentBusinessObject;
        }

        public virtual string GroupLabel
        {
            get { return Languages.StandardPay_Group_Default; }
        }

        public virtual int GroupOrder
        {
            get { return 10; }
        }

        public virtual int LogicalOrder
        {
            get { return 0; }
        }

        public virtual int PayrollCategoryId
        {
            get;
            set;
        }

        public virtual decimal Amount
        {
            get;
            set;
        }

        public virtual int? JobId
        {
            get;
            set;
        }

        public virtual decimal? Hours
        {
            get;
            set;
        }

        public UIJob Job
        {
            get
            {
                // Built lazily from JobId through the job service; with no JobId it stays null and
                // is retried on each read.
                if (_job == null)
                {
                    if (JobId.HasValue)
                        this._job = BuildUIObject<IJobService, IJob, UIJob>(JobId);
                }
                return _job;
            }

            set
            {
                // Setting the facade also writes JobId, so a subclass that maps JobId to its
                // business object stores the change there; null clears the id.
                _job = value;
                if (value != null)
                    JobId = value.Id;
                else
                    JobId = null;
            }
        }

        public virtual UIPayrollCategory PayrollCategory
        {
            get { return null; }
        }

        public virtual string Description
        {
            // Falls back to an empty string when PayrollCategory is null, which is what this base
            // class returns unless a subclass overrides it.
            get { return PayrollCategory != null ? PayrollCategory.Description : string.Empty; }
        }
    }
}

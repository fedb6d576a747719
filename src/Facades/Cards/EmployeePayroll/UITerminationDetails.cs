/*
 * Holds an editable copy of an employee's termination details: the constructor copies the four
 * fields from the business object, and TransferData writes them back to any target. Edits to these
 * properties do not reach the business object until TransferData is called.
 */
using System;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll
{
    public class UITerminationDetails : UIObject<IEmployeeTerminationDetails>
    {
        public UITerminationDetails(IEmployeeTerminationDetails terminationDetails) : base(terminationDetails)
        {
            TerminationDate = terminationDetails.TerminationDate;
            TerminatedBy = terminationDetails.TerminatedBy;
            TerminationMethod = terminationDetails.TerminationMethod;
            TerminationReason = terminationDetails.TerminationReason;
        }

        public void TransferData(IEmployeeTerminationDetails target)
        {
            // Copies all four fields onto the target, overwriting what it held; the target must
            // not be null.
            target.TerminationDate = TerminationDate;
            target.TerminatedBy = TerminatedBy;
            target.TerminationMethod = TerminationMethod;
            target.TerminationReason = TerminationReason;
        }

        public DateTime TerminationDate { get; set; }
        public string TerminatedBy { get; set; }
        public EmployeeTerminationMethod TerminationMethod { get; set; }
        public string TerminationReason { get; set; }
    }
}

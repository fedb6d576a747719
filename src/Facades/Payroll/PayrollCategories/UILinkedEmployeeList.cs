/*
 * Plain data holders: a list pairing a payroll category description with its selected employee ids
 * and a collection of employee rows, and the checkable row type itself.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    public class UILinkedEmployeeList : UIObject
    {
        /// <summary>
        /// Starts with an empty read-only id list and an empty employee list.
        /// </summary>
        public UILinkedEmployeeList()
        {
            SelectedEmployeeIds = new List<int>().AsReadOnly();
            LinkedEmployees = new List<UILinkedEmployee>();
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one leaves LinkedEmployees null.
        /// </summary>
        public UILinkedEmployeeList(string payrollCategoryDesc, ReadOnlyCollection<int> selectedEmployeeIds)
        {
            PayrollCategoryDescription = payrollCategoryDesc;
            SelectedEmployeeIds = selectedEmployeeIds;
        }

        public string PayrollCategoryDescription { get; set; }
        public ReadOnlyCollection<int> SelectedEmployeeIds { get; set; }

        public IList<UILinkedEmployee> LinkedEmployees { get; set; }
    }

    public class UILinkedEmployee : UIObject, IUICheckable
    {
        public UILinkedEmployee() { }

        public UILinkedEmployee(int recordId, string employeeName, string cardId, bool selected, bool readOnly)
        {
            RecordId = recordId;
            EmployeeName = employeeName;
            CardId = cardId;
            Selected = selected;
            ReadOnly = readOnly;
        }

        public int RecordId { get; set; }
        public string EmployeeName { get; set; }
        public string CardId { get; set; }
        public bool Selected { get; set; }
        /// <summary>
        /// Checked is an alias of Selected for the IUICheckable interface.
        /// </summary>
        public bool Checked { get { return Selected; } set { Selected = value; } }
        public bool ReadOnly { get; set; }
    }
}

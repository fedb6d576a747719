/*
 * Exposes a pay-run filter for editing. Each property reads and writes the wrapped filter
 * directly, and the list setters copy the incoming sequence into an array. The Identifiers setter
 * normalises free text before storing it. ResetToDefaults puts every field back to All, an empty
 * array or an empty string.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.DTO;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIPayRunAdvancedFilter : UIObject<IPayRunFilter>
    {
        public UIPayRunAdvancedFilter(IPayRunFilter filter) : base(filter)
        {
        }

        /// <summary>
        /// Assigns the business object's fields directly instead of going through this class's
        /// setters. The lists get empty arrays rather than null.
        /// </summary>
        public void ResetToDefaults()
        {
            BusinessObject.EmploymentType = PayrollEmploymentType.All;
            BusinessObject.EmploymentStatus = PayrollEmploymentStatus.All;
            BusinessObject.EmploymentClassificationIds = new int[0];
            BusinessObject.CustomList1ValueIds = new int[0];
            BusinessObject.CustomList2ValueIds = new int[0];
            BusinessObject.CustomList3ValueIds = new int[0];
            BusinessObject.Identifiers = string.Empty;
        }

        public PayrollEmploymentType EmploymentType
        {
            get { return BusinessObject.EmploymentType; }
            set { BusinessObject.EmploymentType = value; }
        }

        public PayrollEmploymentStatus EmploymentStatus
        {
            get { return BusinessObject.EmploymentStatus; }
            set { BusinessObject.EmploymentStatus = value; }
        }

        public IEnumerable<int> EmploymentClassificationIds
        {
            get { return BusinessObject.EmploymentClassificationIds; }
            // ToArray stores a snapshot of the sequence, so later changes to the source do not
            // reach the filter; a null value throws ArgumentNullException.
            set { BusinessObject.EmploymentClassificationIds = value.ToArray(); }
        }

        /// <summary>
        /// The attribute maps this UI name to CustomList1ValueIds on the business object; the next
        /// two filters follow the same pattern.
        /// </summary>
        [BusinessEntityPropertyMapping("CustomList1ValueIds")]
        public IEnumerable<int> CustomList1Filter
        {
            get { return BusinessObject.CustomList1ValueIds; }
            set { BusinessObject.CustomList1ValueIds = value.ToArray(); }
        }

        [BusinessEntityPropertyMapping("CustomList2ValueIds")]
        public IEnumerable<int> CustomList2Filter
        {
            get { return BusinessObject.CustomList2ValueIds; }
            set { BusinessObject.CustomList2ValueIds = value.ToArray(); }
        }

        [BusinessEntityPropertyMapping("CustomList3ValueIds")]
        public IEnumerable<int> CustomList3Filter
        {
            get { return BusinessObject.CustomList3ValueIds; }
            set { BusinessObject.CustomList3ValueIds = value.ToArray(); }
        }

        public string Identifiers
        {
            get { return BusinessObject.Identifiers; }
            set
            {
                // Uppercases the text in the current culture, keeps only letters, drops repeats,
                // keeps the first 10 distinct letters in input order, then sorts them. For
                // example, "b a c, b" gives "ABC". Null is stored as an empty string.
                BusinessObject.Identifiers = value == null ? string.Empty : new string(
                    value.ToUpper().Where(char.IsLetter).Distinct().Take(10).OrderBy(a => a).ToArray());
            }
        }
    }
}

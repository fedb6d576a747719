/*
 * Plain data holder for one report batch line, with a derived key used to group lines.
 */
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Reporting {
    public class UIReportBatchLine : IRptBatchLine {
        private string _name;
        private ReportTypes _reportType;
        private int _order;

        public string Name {
            get { return _name; }
            set { _name = value; }
        }

        public ReportTypes ReportType {
            get { return _reportType; }
            set { _reportType = value; }
        }

        public int Order {
            get { return _order; }
            set { _order = value; }
        }

        public string SubGroup { get; set; }

        public string Group { get; set; }

        public bool Selected { get; set; }

        /// <summary>
        /// Builds the order, group and subgroup joined by underscores, for example Order 3, Group
        /// Sales, SubGroup Monthly gives 3_Sales_Monthly. When Order is zero or negative the order
        /// part is X, giving X_Sales_Monthly, and a null Group becomes empty, as in 3__Monthly.
        /// </summary>
        public string GroupBySubGroup => (Order > 0 ? Order.ToString() : "X") + "_" + Group + "_" + SubGroup;
    }
}

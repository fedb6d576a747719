using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Reporting
{
    /// <summary>
    /// A UI facade class defining a frequently accessed report batch projection.
    /// </summary>
    public class UIReportBatchSummary : UIObject<IReportBatchSummary>
    {
        /// <summary>
        /// Initializes an instance of the <see cref="UIReportBatchSummary"/> class. 
        /// </summary>
        public UIReportBatchSummary()
        {

        }

        /// <summary>
        /// Initializes an instance of the <see cref="UIReportBatchSummary"/> class.  
        /// </summary>
        public UIReportBatchSummary(IReportBatchSummary item) : base(item)
        {
            
        }

        /// <summary>
        /// Gets the report batch unique identifier.
        /// </summary>
        public int Id
        {
            // The parameterless constructor sets no business object, so reading these properties
            // needs one assigned first.
            get { return BusinessObject.Id; }
        }

        /// <summary>
        /// Gets the report batch  name.
        /// </summary>
        public string BatchName
        {
            // Read-only here; UIReportBatchDetail is the editable counterpart.
            get { return BusinessObject.BatchName; }
        }
    }
}

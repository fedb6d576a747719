using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Reporting
{
    /// <summary>
    /// A UI facade class representing a ReportBatch.
    /// </summary>
    public class UIReportBatchDetail : UIEntity<IReportBatch>
    {
        /// <summary>
        /// Initializes an instance of the <see cref="UIReportBatchDetail"/> class.         
        /// </summary>
        /// <param name="reportBatch">The underlying business entity.</param>
        public UIReportBatchDetail(IReportBatch reportBatch) : base(reportBatch)
        {                      
        }

        /// <summary>
        /// Gets or sets the report batch name.
        /// </summary>      
        [BusinessEntityPropertyMapping("BatchName")]
        public string BatchName
        {                     
            get { return BusinessObject.BatchName; }
            // The value is passed through untrimmed, unlike the tax code.
            set { BusinessObject.BatchName = value; }
        }
    }
}

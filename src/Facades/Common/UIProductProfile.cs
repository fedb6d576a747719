/*
 * Exposes a product profile's compliance region, product code and level to the UI, and derives
 * payroll availability from the region and code.
 */
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Common
{
    public class UIProductProfile : UIObject<IProductProfile>, IUIProductProfile
    {
        public UIProductProfile(IProductProfile profile) : base(profile) { }

        #region IUIProductProfile Members

        public ComplianceRegion ComplianceRegion
        {
            get { return BusinessObject.ComplianceRegion; }
        }

        public ProductCode ProductCode
        {
            get { return BusinessObject.ProductCode; }
        }

        public ProductLevel Level
        {
            get { return BusinessObject.Level; }
        }

        public bool HasPayroll
        {
            // Compares enum values, so only New Zealand codes whose underlying value is greater
            // than NZStd's count as having payroll.
            get { return ComplianceRegion == ComplianceRegion.NewZealand && ProductCode > ProductCode.NZStd;}
        }

        /// <summary>
        /// A fixed value, independent of any profile instance.
        /// </summary>
        public static ProductCode HighestReleasedProductCode => ProductCode.NZPlat;

        #endregion
    }
}

/*
 * Exposes one tax table line for editing. Its low and high ends, tax rate and tax amount pass
 * straight to the business object with no checks or conversion, so nothing here keeps LowEnd at or
 * below HighEnd.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.Model.Facades.Base;


namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{
    public class UITaxTableLine : UIEntity<ITaxTableLine>
    {

        #region Constructors

        public UITaxTableLine(ITaxTableLine taxTableLine) : base(taxTableLine)
        {
        }

        #endregion

        #region Properties

        public decimal LowEnd
        {
            get { return BusinessObject.LowEnd; }
            set { BusinessObject.LowEnd = value; }
        }

        public decimal HighEnd
        {
            get { return BusinessObject.HighEnd; }
            set { BusinessObject.HighEnd = value; }
        }

        public decimal TaxRate
        {
            get { return BusinessObject.TaxRate; }
            set { BusinessObject.TaxRate = value; }
        }

        public decimal TaxAmount
        {
            get { return BusinessObject.TaxAmount; }
            set { BusinessObject.TaxAmount = value; }
        }

        #endregion
    }
}

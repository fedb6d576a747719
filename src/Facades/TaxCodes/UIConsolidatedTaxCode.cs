/*
 * Wraps an optional UITaxCode as one row of a consolidated tax code list. When a code is assigned,
 * its description, rate and id are copied into the row's own settable properties. Replacing the
 * code raises an event carrying the old and new tax code ids, which UIConsolidatedTaxCodeList
 * handles to keep its id list in step.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.TaxCodes
{
    public class UIConsolidatedTaxCode
    {
        private UITaxCode _taxCode;

        public UIConsolidatedTaxCode()
        {

        }

        public int TaxCodeID { get; set; }

        public string Description { get; set; }

        public double Rate { get; set; }

        public string RateText
        {
            get
            {
                if (_taxCode != null)
                {
                    return _taxCode.RateText;
                }
                return string.Empty;
            }
        }

        public UITaxCode TaxCode
        {
            get
            {
                return _taxCode;
            }
            set
            {
                // Both ids stay 0 when there is no old or new code, so clearing a row reports To
                // as 0, not -1.
                int fromTaxCodeId = 0;
                int toTaxCodeId = 0;

                if (value != null)
                {
                    toTaxCodeId = value.Id;
                }

                if (_taxCode != null)
                {
                    fromTaxCodeId = _taxCode.Id;
                }

                _taxCode = value;

                if (value != null)
                {
                    Description = value.Description;
                    Rate = value.Rate;
                    TaxCodeID = value.Id;
                }
                else
                {
                    // Clearing sets TaxCodeID to -1, which UIConsolidatedTaxCodeList.RemoveItem
                    // treats as a row whose id must be removed by position.
                    Description = string.Empty;
                    Rate = 0;
                    TaxCodeID = -1;
                }

                if (this.UIConsolidatedTaxCodePropertyChanged != null)
                {
                    this.UIConsolidatedTaxCodePropertyChanged(this, new UIConsolidatedTaxCodeChangedEventArgs(fromTaxCodeId,  toTaxCodeId));
                }
            }
        }

        public event UIConsolidatedTaxCodeChangedEventHandler UIConsolidatedTaxCodePropertyChanged;

    }
}

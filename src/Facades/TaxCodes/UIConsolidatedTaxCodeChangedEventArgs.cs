/*
 * Carries the tax code ids a UIConsolidatedTaxCode held before and after its TaxCode was set, with
 * 0 standing for no code on either side.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.TaxCodes
{
    public class UIConsolidatedTaxCodeChangedEventArgs
    {
        private int _from;
        private int _to;

        public UIConsolidatedTaxCodeChangedEventArgs(int from, int to)
        {
            _from = from;
            _to = to;
        }

        public int From
        {
            get
            {
                return _from;
            }
        }

        public int To
        {
            get
            {
                return _to;
            }
        }
    }
}

/*
 * Binds a list of UIConsolidatedTaxCode rows to a caller-supplied list of tax code ids and keeps
 * the two in step. SetContext must run before SetDataList, because SetDataList uses the context to
 * load each id through ITaxCodeService and wraps each code found as a row. Rows made here or by
 * AddNew are hooked to a handler that rewrites the matching id when a row's tax code changes.
 * Removing or clearing rows removes ids from that same list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.UI.Model.Facades.TaxCodes
{
    public class UIConsolidatedTaxCodeList : BindingList<UIConsolidatedTaxCode>
    {
        /// <summary>
        /// Holds the caller's list reference itself, so every change made here is seen through the
        /// caller's list too.
        /// </summary>
        private IList<int> _consolidatedTaxCodes;
        private bool _initialised;
        private IUIContext _context;

        private void consolidatedTC_UIConsolidatedTaxCodePropertyChanged(object sender, UIConsolidatedTaxCodeChangedEventArgs e)
        {
            // This runs only after SetDataList finishes, and only the first id equal to From is
            // replaced. For example, ids [4, 0] and a new row switching from 0 to 9 give [4, 9].
            if (_initialised && sender is UIConsolidatedTaxCode)
            {
                if (_consolidatedTaxCodes.Contains(e.From))
                _consolidatedTaxCodes[_consolidatedTaxCodes.IndexOf(e.From)] = e.To;
            }
        }

        protected override void ClearItems()
        {
            _consolidatedTaxCodes.Clear();
            base.ClearItems();
        }

        protected override void RemoveItem(int index)
        {
            var taxCode = Items[index];
            if (taxCode != null)
            {
                // A cleared row reported 0 to the handler, so its id cannot be found by value and
                // is removed by position instead.
                if (taxCode.TaxCodeID == -1)
                {
                    _consolidatedTaxCodes.RemoveAt(index);
                }
                else
                {
                    if (_consolidatedTaxCodes.Contains(taxCode.TaxCodeID))
                    {
                        _consolidatedTaxCodes.RemoveAt(_consolidatedTaxCodes.IndexOf(taxCode.TaxCodeID));
                    }
                }
              
            }
            base.RemoveItem(index);
        }

        protected override void OnAddingNew(AddingNewEventArgs e)
        {
            base.OnAddingNew(e);
            e.NewObject = GetUIConsolidatedTC();
            // A placeholder 0 is appended, and the new row's first tax code then replaces it
            // through the change handler.
            _consolidatedTaxCodes.Add(0);
        }

        /// <summary>
        /// Sets the context.
        /// </summary>
        /// <param name="context">The context.</param>
        public void SetContext(IUIContext context)
        {
            _context = context;
        }


        public void SetDataList(IList<int> consolidatedList)
        {
            _consolidatedTaxCodes = consolidatedList;

            ITaxCodeService taxService = _context.CreateService<ITaxCodeService>();
            foreach (int taxCodeId in consolidatedList)
            {
                var taxcode = taxService.GetItemById(taxCodeId);
                if (taxcode != null)
                {
                    UIConsolidatedTaxCode tc = GetUIConsolidatedTC();                    
                    tc.TaxCode = new UITaxCode(taxcode);
                    Items.Add(tc);
                }
                
            }
            _initialised = true;
        }

        private UIConsolidatedTaxCode GetUIConsolidatedTC()
        {
            var tc = new UIConsolidatedTaxCode();
            tc.UIConsolidatedTaxCodePropertyChanged += consolidatedTC_UIConsolidatedTaxCodePropertyChanged;
            return tc;
        }
    }
}

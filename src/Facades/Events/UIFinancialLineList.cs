using VALNEVIK.Huxley.UI.Model.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    /// <summary>
    /// Defines a UI List of Financial Lines
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class UIFinancialLineList<T> : List<T>, IUITaxInformationList
        where T : IUIFinancialLine, IUITaxInfomationListItem
    {
        /// <summary>
        /// Exposes the lines as tax information items so tax calculation can read any line list
        /// without knowing its concrete type.
        /// </summary>
        public IEnumerable<IUITaxInfomationListItem> GetListItems()
        {
            return this.Select(x => (IUITaxInfomationListItem)x);
        }
    }
}

/*
 * Declares a source of financial lines returned as a sequence of IUIFinancialLine.
 */
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUIBaseGetFinancialLines
    {
        IEnumerable<VALNEVIK.Huxley.UI.Model.Interfaces.IUIFinancialLine> GetFinancialLines();
    }
}

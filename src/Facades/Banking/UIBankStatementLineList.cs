/*
 * List of UIBankStatementLine wrappers; the parameterless constructor gives an empty list and the
 * other builds it from the given statement lines through the base list class.
 */
using VALNEVIK.Huxley.API.Services.Banking;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    public class UIBankStatementLineList : UIObjectList<UIBankStatementLine, IBankStatementLine>
    {
        public UIBankStatementLineList()
        {
        }

        public UIBankStatementLineList(IEnumerable<IBankStatementLine> bankStatementLineList)
            : base(bankStatementLineList)
        {
        }
    }
}

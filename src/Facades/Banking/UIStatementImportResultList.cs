/*
 * List of UIStatementImportResult wrappers, created empty or from a sequence of
 * IStatementImportResult items passed to the base list class.
 */
using VALNEVIK.Huxley.API.Services.Banking;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    public class UIStatementImportResultList : UIObjectList<UIStatementImportResult, IStatementImportResult>
    {
        public UIStatementImportResultList()
        {
        }

        public UIStatementImportResultList(IEnumerable<IStatementImportResult> statementImportResultList)
            : base(statementImportResultList)
        {
        }
    }
}

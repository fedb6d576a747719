/*
 * Wraps a statement-import result for the UI layer. The outcome type, the original date, cheque,
 * payee and amount text, and any import exception are passed straight through from the wrapped
 * business object as read-only values. The imported line alone is wrapped into a UI object on
 * first read, and that wrapper is then cached.
 */
using VALNEVIK.Huxley.API.Services.Banking;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    public class UIStatementImportResult : UIObject<IStatementImportResult>
    {
        /// <summary>
        /// Cache for the wrapped imported line; it stays null until ImportedLine is first read.
        /// </summary>
        private UIBankStatementLine _importedLine;
        public UIStatementImportResult(IStatementImportResult statementImportResult)
            : base(statementImportResult)
        {
        }

        [BusinessEntityPropertyMapping("Type")]
        public ImportResultType Type { get { return BusinessObject.Type; } }

        [BusinessEntityPropertyMapping("OriginalDate")]
        public string OriginalDate { get { return BusinessObject.OriginalDate; } }

        [BusinessEntityPropertyMapping("OriginalCheque")]
        public string OriginalCheque { get { return BusinessObject.OriginalCheque; } }

        [BusinessEntityPropertyMapping("OriginalPayee")]
        public string OriginalPayee { get { return BusinessObject.OriginalPayee; } }

        [BusinessEntityPropertyMapping("OriginalAmount")]
        public string OriginalAmount { get { return BusinessObject.OriginalAmount; } }

        [BusinessEntityPropertyMapping("ImportedLine")]
        public UIBankStatementLine ImportedLine
        {
            get
            {
                // After a non-null build, later reads return this same wrapper instance instead of
                // building a new one.
                if (_importedLine == null)
                {
                    _importedLine = BuildUIObject<IBankStatementLine, UIBankStatementLine>(BusinessObject.ImportedLine);
                }
                return _importedLine;
            }
        }

        [BusinessEntityPropertyMapping("ImportException")]
        public global::System.Exception ImportException { get { return BusinessObject.ImportException; } }
    }
}

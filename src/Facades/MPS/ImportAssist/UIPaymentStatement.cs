/*
 * Wraps a payment statement for display. Most properties read straight from the IPaymentStatement
 * entity, while CompanyAddress and FileName are settable values held only on this wrapper. The
 * statement lines are exposed in two ways: as the entity's own list through Lines, and as a lazily
 * built list of UI line wrappers through PayStatementLineSummary.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.MPS.ImportAssist;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.MPS.ImportAssist
{
    public class UIPaymentStatement : UIObject<IPaymentStatement>
    {
        public UIPaymentStatement(IPaymentStatement paymentStatement)
            : base(paymentStatement)
        {
        }
        public DateTime AdviceDate => BusinessObject.AdviceDate;

        public string PayeeNumber => BusinessObject.PayeeNumber;
        public string CompanyName => BusinessObject.CompanyName;

        public string CompanyAddress { get; set; }

        public string FileName { get; set; }

        public string EmailAddress => BusinessObject.EmailAddress;

        public string SerialNumber => BusinessObject.SerialNumber;

        public DateTime TransactionDate => BusinessObject.TransactionDate;

        public string BSB => BusinessObject.BSB;

        public string AccountName => BusinessObject.AccountName;

        public string AccountNumber => BusinessObject.AccountNumber;

        public int TransactionAmount => BusinessObject.TransactionAmount;

        public string DebitCreditIndicator => BusinessObject.DebitCreditIndicator;

        public string LodgementReference => BusinessObject.LodgementReference;

        public decimal Total => BusinessObject.Total;

        public int ItemCount => BusinessObject.ItemCount;

        /// <summary>
        /// Returns the entity's line list itself, not the UI wrappers; use PayStatementLineSummary
        /// for UIPaymentStatementLine objects.
        /// </summary>
        public IList<IPaymentStatementLine> Lines => BusinessObject.Lines;

        private UIPaymentStatementLineSummary _payStatementLineSummary;
        /// <summary>
        /// Built from BusinessObject.Lines through BuildUIObject on first access, and the same
        /// instance is returned on every later access.
        /// </summary>
        public UIPaymentStatementLineSummary PayStatementLineSummary
        {
            get
            {
                return _payStatementLineSummary ?? (_payStatementLineSummary =
                        BuildUIObject<IPaymentStatementLine, UIPaymentStatementLineSummary>(BusinessObject.Lines));
            }
        }

        public string BankAccount => BusinessObject.BankAccount;

        public DateTime DepositDate => BusinessObject.DepositDate;

        public string StatementReference => BusinessObject.StatementReference;

        public double DepositAmount => BusinessObject.DepositAmount;
    }
}

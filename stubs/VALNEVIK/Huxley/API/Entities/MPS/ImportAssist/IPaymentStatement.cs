// Business-layer stand-in.
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.Entities.MPS.ImportAssist
{
    /// <summary>
    /// A payment statement from the payment provider: the payee, the deposit and its lines. The
    /// total and the item count are worked out from the lines.
    /// </summary>
    public interface IPaymentStatement
    {
        DateTime AdviceDate { get; }

        string PayeeNumber { get; }

        string CompanyName { get; }

        string EmailAddress { get; }

        string SerialNumber { get; }

        DateTime TransactionDate { get; }

        string BSB { get; }

        string AccountName { get; }

        string AccountNumber { get; }

        int TransactionAmount { get; }

        string DebitCreditIndicator { get; }

        string LodgementReference { get; }

        decimal Total { get; }

        int ItemCount { get; }

        IList<IPaymentStatementLine> Lines { get; }

        string BankAccount { get; }

        DateTime DepositDate { get; }

        string StatementReference { get; }

        double DepositAmount { get; }
    }
}

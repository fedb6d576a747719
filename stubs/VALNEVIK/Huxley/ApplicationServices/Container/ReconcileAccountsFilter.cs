// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    /// <summary>
    /// The account to reconcile and the date of the bank statement.
    /// </summary>
    public class ReconcileAccountsFilter : IReconcileAccountsFilter
    {
        public int AccountId { get; set; }

        public DateTime? StatementDate { get; set; }
    }
}

// Business-layer stand-in.
using System;
namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IReconcileAccountsFilter
    {
        int AccountId { get; }
        DateTime? StatementDate { get; }
    }
}

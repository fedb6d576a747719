// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Security.Licensing
{
    /// <summary>
    /// Why a company file is read-only; None when it can be edited.
    /// </summary>
    [Flags]
    public enum ReadOnlyStatus
    {
        None = 0,
        CheckedInOut = 1,
        JustMigrated = 2,
        RegistrationIsInactive = 4,
        TransactionLimitExceeded = 8,
        UserSelected = 16,
    }
}

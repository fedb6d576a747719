/*
 * Exposes four get-only preferences, three as yes/no flags and one as a time billing unit action;
 * callers can read them but not change them through it.
 */
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The preferences of the signed-in user.
    /// </summary>
    public interface IUIUserPreferences
    {
        bool WarnBeforeRecordingPostDatedTransactions { get; }

        bool SearchAccountsByName { get; }

        bool UseBillingUnitForActivitySlips { get; }

        PreferencesTimeBillingUnitAction UseTimeBillingAction { get; }
    }
}

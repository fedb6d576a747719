using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// One default ledger account setting of the company.
    /// </summary>
    public interface IUIDefaultAccount
    {
        DefaultAccountSettingType SettingType { get; }

        int? AccountId { get; }
    }
}

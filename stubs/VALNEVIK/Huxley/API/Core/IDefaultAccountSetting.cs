// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core
{
    /// <summary>
    /// The ledger account a company file uses by default for one purpose (its setting type).
    /// </summary>
    public interface IDefaultAccountSetting : IRowVersion
    {
        DefaultAccountSettingType SettingType { get; }

        int? AccountId { get; set; }
    }
}

using System;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The settings of an open company file.
    /// </summary>
    public interface IUICompanySettings
    {
        ICurrencyFormat LocalCurrencyFormat { get; }

        System.DateTime? BankFeedLastRequest { get; set; }

        DateTime? LastBackupDate { get; }

        DateTime? LastVerificationDate { get; }
    }
}

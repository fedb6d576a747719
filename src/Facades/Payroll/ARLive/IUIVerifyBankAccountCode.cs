/*
 * Declares a settable verification code whose declared default value is an empty string.
 */
using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ARLive
{
    public interface IUIVerifyBankAccountCode
    {
        [DefaultValue("")]
        string VerificationCode { get; set; }
    }
}

/*
 * Holds the user name, password and authorisation code for authorising a payment. Each string
 * carries an empty-string DefaultValue.
 */
using System.ComponentModel;
using VALNEVIK.Huxley.API;

namespace VALNEVIK.Huxley.UI.Model.Facades.Authorisation.ARLive
{
    [DynamicGenerated]
    public interface IAuthorisePayment
    {
        [DefaultValue("")]
        string UserName { get; set; }

        [DefaultValue("")]
        string Password { get; set; }

        [DefaultValue("")]
        string AuthorisationCode { get; set; }
    }
}

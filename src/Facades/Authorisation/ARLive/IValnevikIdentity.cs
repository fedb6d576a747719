/*
 * Holds a user name and password on a DynamicGenerated interface. Both strings carry empty-string
 * DefaultValue attributes.
 */
using System.ComponentModel;
using VALNEVIK.Huxley.API;

namespace VALNEVIK.Huxley.UI.Model.Facades.Authorisation.ARLive
{
    [DynamicGenerated]
    public interface IValnevikIdentity
    {
        [DefaultValue("")]
        string UserName { get; set; }

        [DefaultValue("")]
        string Password { get; set; }
    }
}

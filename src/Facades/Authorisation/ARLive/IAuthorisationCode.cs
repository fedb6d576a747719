/*
 * Carries one authorisation code string on a DynamicGenerated interface, with an empty-string
 * DefaultValue.
 */
using System.ComponentModel;
using VALNEVIK.Huxley.API;

namespace VALNEVIK.Huxley.UI.Model.Facades.Authorisation.ARLive
{
    [DynamicGenerated]
    public interface IAuthorisationCode
    {
        [DefaultValue("")]
        string Code { get; set; }
    }
}

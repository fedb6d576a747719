using VALNEVIK.Huxley.API.Security.Licensing;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The licence of the installed program.
    /// </summary>
    public interface IUIApplicationLicence : IUILicence, IUIObject<IApplicationLicence>
    {
    }
}

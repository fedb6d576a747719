/*
 * Bare IUICloudSignOn with settable credentials; UICloudSignOn's parameterless constructor wraps
 * an empty one.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Collaboration
{
    using VALNEVIK.Huxley.UI.Model.Interfaces;

    public class UIDummyCloudSignOn : IUICloudSignOn
    {
        public string UserName { get; set; }

        public string Password { get; set; }
    }
}

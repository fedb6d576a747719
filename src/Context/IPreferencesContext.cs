using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Context of the preferences screen: loads and saves the company's and the user's preferences.
    /// </summary>
    public interface IPreferencesContext : IUIContainerBusinessContext<IPreferencesContainer>
    {
    }
}

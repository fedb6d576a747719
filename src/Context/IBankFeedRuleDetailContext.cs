using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Loads, edits and saves one bank feed rule.
    /// </summary>
    public interface IBankFeedRuleDetailContext : IUIContainerBusinessContext<IBankFeedsRuleContainer>
    {
    }
}

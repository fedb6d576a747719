using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Lists the bank feed rules.
    /// </summary>
    public interface IBankFeedsRuleListContext : IUIContainerContext<IBankFeedsRuleListContainer>
    {
    }
}

using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Context for an employee's pay template.
    /// </summary>
    public interface IPayEmployeeTemplateContext : IUIContainerBusinessContext<IPayEmployeeTemplateContainer>
    {
    }
}

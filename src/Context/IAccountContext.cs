/*
 * Declares an account context that combines business and process roles over IAccountContainer and
 * supplies the default tax code.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface IAccountContext : IUIContainerBusinessContext<IAccountContainer>, IUIContainerProcessContext<IAccountContainer>
    {
        ITaxCode GetDefaultTaxCode();
    }
}

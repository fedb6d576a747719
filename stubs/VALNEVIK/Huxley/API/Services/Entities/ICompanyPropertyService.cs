// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Entities
{
    public interface ICompanyPropertyService : IServiceBase
    {
        IEntity GetProperty(KnownCompanyProperty property);
        IEntity GetPropertyByName(string name);
        ICompanyPropertyBool GetNewCompanyPropertyBool(string name, bool value);
        void InsertProperty(IEntity property);
        void UpdateProperty(IEntity property);
    }
}

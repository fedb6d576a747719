// Business-layer stand-in.

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IPrintPaySlipsAdvancedFiltersContainerService : IObjectContainerProcessService<IPrintPaySlipsAdvancedFiltersContainer>
    {
    }
}

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A lookup row that can give the full wrapper of the record it stands for.
    /// </summary>
    public interface IDomainObjectLookup
    {
        IUIEntity GetUIEntityFromLookup();
    }
}

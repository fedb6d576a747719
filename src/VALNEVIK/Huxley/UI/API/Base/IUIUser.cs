using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The user signed in to a company file.
    /// </summary>
    public interface IUIUser
    {
        int Id { get; }

        bool IsReadOnly { get; }

        bool IsInRole(SystemRoleId role);
    }
}

using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// The company information context: it opens the company file on a connection.
    /// </summary>
    public interface ICompanyInfoContext : IUIContext
    {
        /// <summary>
        /// Gets the company file on the connection.
        /// </summary>
        IUICompanyFile GetCompanyFile(IConnection connection);
    }
}

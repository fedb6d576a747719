using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Security.Licensing;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
	/// <summary>
	/// This is the interface for the Company Data Auditor Context which holds
	/// the connection used when auditing company data.
	/// </summary>
	public interface ICompanyDataAuditorContext : IUIContext
	{
        /// <summary>
        /// Gets the connection.
        /// </summary>
        IConnection Connection { get; }

    }
}

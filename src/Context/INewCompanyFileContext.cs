using VALNEVIK.Huxley.API.Security.Licensing;
using VALNEVIK.Huxley.API.Services.Helpers.NewCompanyFileService;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// This is the interface for the New Company File Context which holds all 
    /// the methods that interact with the Services for creating a new Company.
    /// It is inherited by UINewCompanyFileContext
    /// </summary>
    public interface INewCompanyFileContext : IUIContext
    {
		/// <summary>
		/// Gets the online and Location based application license.
		/// </summary>
		IApplicationLicence ApplicationLicence { get; }
        
		/// <summary>
		/// Saves the online file settings that are chosen while a new company file is created. It
		/// is used together with the online, location based licence that ApplicationLicence
		/// exposes.
		/// </summary>
		void SaveOnlineFilesInfo(INewCompanyFileSettings companyFileSettings);
    }
}

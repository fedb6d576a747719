// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Configuration;

namespace VALNEVIK.Huxley.API.Services.Helpers.NewCompanyFileService
{
    /// <summary>
    /// What the new company file assistant collects: the company, its financial year, its accounts list and where the file goes.
    /// </summary>
    public interface INewCompanyFileSettings
    {
        string CompanyName { get; set; }
        
        string ABN { get; set; }
        
        string Address { get; set; }
        
        string PhoneNumber { get; set; }
        
        string FaxNumber { get; set; }
        
        string Email { get; set; }
        
        string CompanyNumber { get; set; }
        
        string SalesTaxNumber { get; set; }
        
        string SerialNumber { get; set; }
        
        int ProductCode { get; set; }
        
        ComplianceRegion Country { get; set; }
        
        short CurrentFinancialYear { get; set; }
        
        short LastFinancialMonth { get; set; }
        
        DateTime ConversionMonth { get; set; }
        
        int AccountsListType { get; set; }
        
        CompanyFileLocation FileLocation { get; set; }
        
        string DatabaseFileName { get; set; }
        
        string DatabaseName { get; set; }
        
        string InstanceName { get; set; }
        
        string LibraryRelativePath { get; set; }
        
        string LocalFileNameForOnlineFiles { get; set; }
        
        string ServerName { get; set; }
        
        string ServerFriendlyName { get; set; }
        
        Guid OnlineCompanyFileId { get; }
        
        string CloudFileDisplayName { get; }
        
        Version SchemaVersion { get; }
    }
}

// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.Presentation.API
{
    /// <summary>
    /// Finds records by the unique id they carry outside the company file.
    /// </summary>
    public interface IPresentationService : IServiceBase
    {
        int? GetRecordIdByUid(Guid uid);
        
        int? GetSaleOrderIdByUid(Guid uid);
        
        int? GetSaleQuoteIdByUid(Guid uid);
        
        int? GetPurchaseOrderIdByUid(Guid uid);
        
        int? GetPurchaseQuoteIdByUid(Guid uid);
    }
}

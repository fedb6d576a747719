// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    /// <summary>
    /// Which sent e-mails to list: those delivered in the date range.
    /// </summary>
    public interface ISentEmailLogContainer : IObjectContainer
    {
        DateTime? FromDate { get; set; }
    
        DateTime? ToDate { get; set; }
    }
}

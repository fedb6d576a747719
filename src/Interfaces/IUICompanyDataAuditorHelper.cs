/*
 * Declares the settable from and to dates of a company data audit.
 */
using System;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUICompanyDataAuditorHelper
    {
        DateTime FromDate { get; set; }

        DateTime ToDate { get; set; }
    }
}

// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ITaxablePaymentSettings : IBusinessObject
    {
        int FinancialYear { get; }
        string CompanyName { get; set; }
        string TradingName { get; set; }
        string StreetAddress1 { get; set; }
        string StreetAddress2 { get; set; }
        string City { get; set; }
        string State { get; set; }
        string Postcode { get; set; }
        string Country { get; set; }
        string Name { get; set; }
        string Phone { get; set; }
        string Fax { get; set; }
        string Email { get; set; }
        string AbnOrWpn { get; set; }
        int AbnBranch { get; set; }
    }
}

// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ICompany : IAggregateRoot, IRowVersion
    {
        string ABN { get; set; }
        string ABNBranch { get; set; }
        string ACN { get; set; }
        string Address { get; set; }
        string CompanyName { get; set; }
        string Email { get; set; }
        string FaxNumber { get; set; }
        string PayeeNumber { get; set; }
        string PhoneNumber { get; set; }
        string SalesTaxNO { get; set; }
    }
}

// Business-layer stand-in.
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.ValueObjects
{
    public interface IAddress
    {
        string City { get; set; }
        string ContactName { get; set; }
        string Country { get; set; }
        string Email { get; set; }
        string Fax { get; set; }
        string Phone01 { get; set; }
        string Phone02 { get; set; }
        string Phone03 { get; set; }
        string PostalCode { get; set; }
        string Salutation { get; set; }
        string State { get; set; }
        string Street { get; set; }
        string WebAddress { get; set; }
    }
}

/*
 * Presents an address value object to the UI as editable string properties, each reading and
 * writing the matching field of the wrapped IAddress. Two properties use UI names that differ from
 * the business names and carry a mapping attribute naming the business field. State and Country
 * turn a null or empty value into an empty string on read, while the other getters return the
 * stored value as is. UICardAddressList wraps a sequence of addresses as these facades.
 */
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    /// <summary>
    /// Setters pass values through unchanged; writing null to State or Country stores null, yet
    /// those getters then report String.Empty.
    /// </summary>
    public class UICardAddress : UIObject<IAddress>
    {
        public UICardAddress(IAddress cardAddress)
            : base(cardAddress)
        {
        }

        /// <summary>
        /// Maps the UI name StreetName to the business property Street, which both accessors use.
        /// </summary>
        [BusinessEntityPropertyMapping("Street")]

        public String StreetName
        {
            get
            {
                return BusinessObject.Street;
            }
            set
            {
                BusinessObject.Street = value;
            }
        }


        public String City
        {
            get
            {
                return BusinessObject.City;
            }
            set
            {
                BusinessObject.City = value;
            }
        }

        public String State
        {
            get
            {
                if (String.IsNullOrEmpty(BusinessObject.State))
                    return String.Empty;
                else
                return BusinessObject.State;
            }
            set
            {
                BusinessObject.State = value;
            }
        }

        /// <summary>
        /// Links the UI name ZipCode to the business property PostalCode.
        /// </summary>
        [BusinessEntityPropertyMapping("PostalCode")]

        public String ZipCode
        {
            get
            {
                return BusinessObject.PostalCode;
            }
            set
            {
                BusinessObject.PostalCode = value;
            }
        }

        public String Country
        {
            get
            {
                if (String.IsNullOrEmpty(BusinessObject.Country))
                    return String.Empty;
                else
                return BusinessObject.Country;
            }
            set
            {
                BusinessObject.Country = value;
            }
        }

        /// <summary>
        /// Phone01 to Phone03, Fax, Email, WebAddress, Salutation and ContactName are plain
        /// pass-throughs with no normalization; they return whatever the address holds, null
        /// included.
        /// </summary>
        public String Phone01
        {
            get
            {
                return BusinessObject.Phone01;
            }
            set
            {
                BusinessObject.Phone01 = value;
            }
        }
        public String Phone02
        {
            get
            {
                return BusinessObject.Phone02;
            }
            set
            {
                BusinessObject.Phone02 = value;
            }
        }
        public String Phone03
        {
            get
            {
                return BusinessObject.Phone03;
            }
            set
            {
                BusinessObject.Phone03 = value;
            }
        }
        public String Fax
        {
            get
            {
                return BusinessObject.Fax;
            }
            set
            {
                BusinessObject.Fax = value;
            }
        }

        public String Email
        {
            get
            {
                return BusinessObject.Email;
            }
            set
            {
                BusinessObject.Email = value;
            }
        }

        public String WebAddress
        {
            get
            {
                return BusinessObject.WebAddress;
            }
            set
            {
                BusinessObject.WebAddress = value;
            }
        }
        public String Salutation
        {
            get
            {
                return BusinessObject.Salutation;
            }
            set
            {
                BusinessObject.Salutation = value;
            }
        }
        public String ContactName
        {
            get
            {
                return BusinessObject.ContactName;
            }
            set
            {
                BusinessObject.ContactName = value;
            }
        }
    }

    /// <summary>
    /// List facade over IAddress items; the parameterless form starts empty and the other passes
    /// the given sequence to the base list.
    /// </summary>
    public class UICardAddressList : UIObjectList<UICardAddress, IAddress>
    {
        public UICardAddressList() { }
        public UICardAddressList(IEnumerable<IAddress> addressList) : base(addressList) { }
    }
}

/*
 * Wraps an address value object for UI editing. Every property reads and writes straight through
 * to the wrapped IAddress, and the wrapper holds no state of its own.
 */
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Locations
{
    public class UILocationAddress : UIObject<IAddress>
    {
        public UILocationAddress(IAddress address) : base(address) { }


        /// <summary>
        /// Renamed for the UI, so the mapping attribute ties StreetName back to the underlying
        /// Street field. PostCode does the same for PostalCode.
        /// </summary>
        [BusinessEntityPropertyMapping("Street")]
        public string StreetName
        {
            get { return BusinessObject.Street; }
            set { BusinessObject.Street = value; }
        }

        /// <summary>
        /// No mapping attribute is needed because the name matches IAddress.City. The same holds
        /// for State, Country, Phone01 and ContactName.
        /// </summary>
        public string City
        {
            get { return BusinessObject.City; }
            set { BusinessObject.City = value; }
        }

        public string State
        {
            get { return BusinessObject.State; }
            set { BusinessObject.State = value; }
        }

        [BusinessEntityPropertyMapping("PostalCode")]
        public string PostCode
        {
            get { return BusinessObject.PostalCode; }
            set { BusinessObject.PostalCode = value; }
        }

        public string Country
        {
            get { return BusinessObject.Country; }
            set { BusinessObject.Country = value; }
        }

        public string Phone01
        {
            get { return BusinessObject.Phone01; }
            set { BusinessObject.Phone01 = value; }
        }

        public string ContactName
        {
            get { return BusinessObject.ContactName; }
            set { BusinessObject.ContactName = value; }
        }
    }

}

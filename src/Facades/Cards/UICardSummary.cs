/*
 * Presents a card's summary record to the UI: most values pass straight through from the wrapped
 * summary, and the rest are computed on first read. Street addresses for five slots, plus extra
 * phone numbers, email, web and contact name for the first two slots, come from the card's address
 * lookup. That lookup is taken from the context's object cache when first needed and copied into a
 * dictionary keyed by slot index. Each derived property keeps its result in a backing field so
 * later reads skip the lookup and the string formatting. Custom list labels are resolved by id
 * through the same cache, and the address and phone summaries join their non-blank parts with
 * commas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Interfaces.Cards;
using VALNEVIK.Huxley.UI.Model.Interfaces.Common;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UICardSummary : UIObject<ICardSummary>
    {
        /// <summary>
        /// Zero-based slot positions in the card's address lookup: slot 0 feeds the properties
        /// ending in 1, slot 1 those ending in 2, up to slot 4 for StreetAddress5.
        /// </summary>
        private const int Address1Index = 0;
        private const int Address2Index = 1;
        private const int Address3Index = 2;
        private const int Address4Index = 3;
        private const int Address5Index = 4;
        /// <summary>
        /// Caches for the formatted address and phone summaries, where null means not yet computed;
        /// the formatters always return a string, so once computed a summary is not rebuilt.
        /// </summary>
        private string _streetAddress1Summary;
        private string _streetAddress2Summary;
        private string _streetAddress3Summary;
        private string _streetAddress4Summary;
        private string _streetAddress5Summary;
        private string _phone1Summary;
        private string _phone2Summary;
        /// <summary>
        /// Address summaries by slot index, filled all at once by the loader, so after a successful
        /// load every index from 0 to _maxAddressIndexPossible is present.
        /// </summary>
        private readonly IDictionary<int, ICardAddressSummary> _cardAddressSummaries = new Dictionary<int, ICardAddressSummary>();
        private VALNEVIK.Huxley.API.ValueObjects.IStreetAddress _streetAddress1;
        private VALNEVIK.Huxley.API.ValueObjects.IStreetAddress _streetAddress2;
        private VALNEVIK.Huxley.API.ValueObjects.IStreetAddress _streetAddress3;
        private VALNEVIK.Huxley.API.ValueObjects.IStreetAddress _streetAddress4;
        private VALNEVIK.Huxley.API.ValueObjects.IStreetAddress _streetAddress5;
        /// <summary>
        /// Per-slot contact values; a failed load yields string.Empty rather than null, so the
        /// failure is cached and not retried on the next read.
        /// </summary>
        private string _phoneNumber102;
        private string _phoneNumber103;
        private string _phoneNumber201;
        private string _phoneNumber202;
        private string _phoneNumber203;
        /// <summary>
        /// One entry per custom list: Item1 records whether the label has been resolved and Item2
        /// holds it, so a null label is cached too instead of being looked up again.
        /// </summary>
        private readonly Tuple<bool, string>[] _customLists = new Tuple<bool, string>[3];
        private string _emailAddress1;
        private string _webAddress1;
        private string _contactName1;
        private string _emailAddress2;
        private string _webAddress2;
        private string _contactName2;
        /// <summary>
        /// Highest slot index the lookup holds; it stays at int.MaxValue until a lookup succeeds,
        /// so no index is rejected before then. With two addresses it becomes 1, and slots 2 and
        /// above then return null without touching the cache.
        /// </summary>
        private int _maxAddressIndexPossible = int.MaxValue;

        public UICardSummary(ICardSummary summary) : base(summary)
        {
            // Every slot starts as not yet resolved; the CustomList getters read Item1 without a
            // null check, so these entries must exist before any getter runs.
            _customLists[0] = new Tuple<bool, string>(false, null);
            _customLists[1] = new Tuple<bool, string>(false, null);
            _customLists[2] = new Tuple<bool, string>(false, null);
        }

        public int Id => BusinessObject.Id;

        public string IdDisplay => VALNEVIK.Huxley.Utilities.StringUtility.PrefixIntWithZeros(Id, 4);

        public string CardID => BusinessObject.CardID;

        public string CardName => BusinessObject.CardName;

        public string CurrencyCode => BusinessObject.CurrencyCode;

        public bool IsInactive => BusinessObject.IsInactive;

        public bool IsCreditOnHold => BusinessObject.IsCreditOnHold;

        /// <summary>
        /// A missing balance reads as zero here, while CurrentBalance keeps the null.
        /// </summary>
        public decimal CurrentBalanceDecimal => BusinessObject.CurrentBalance ?? 0;

        public decimal? CurrentBalance => BusinessObject.CurrentBalance;

        public VALNEVIK.Huxley.API.Entities.CardType Type => BusinessObject.Type;

        public string StringType => Type.GetLocalisedText(Context.ProductProfile);

        /// <summary>
        /// The first number of the first phone set comes from the summary record itself, unlike
        /// numbers 102 and 103, which come from address slot 0.
        /// </summary>
        public string PhoneNumber101 => BusinessObject.Phone;

        public string BuyingAbn => BusinessObject.BuyingAbn;

        public string BuyingTaxIdNumber => BusinessObject.BuyingTaxIdNumber;

        public string SellingAbn => BusinessObject.SellingAbn;

        public string SellingTaxIdNumber => BusinessObject.SellingTaxIdNumber;

        public decimal Overdue => BusinessObject.Overdue ?? 0;

        public DateTime? LastContactedDate => BusinessObject.LastContactedDate;

        public DateTime? NextContactDate => BusinessObject.NextContactDate;

        public DateTime? LastTransactionDate => BusinessObject.LastTransactionDate;

        public DateTime? LastPaymentDate => BusinessObject.LastPaymentDate;

        public DateTime? HistoryAssociatedSince => BusinessObject.HistoryAssociatedSince;

        public DateTime? DateOfBirth => BusinessObject.DateOfBirth;

        public DateTime? TerminationDate => BusinessObject.TerminationDate;

        /// <summary>
        /// On first read, resolves the label and replaces the tuple with (true, label); when the
        /// record has no list value, the label is null and that result is cached as well.
        /// </summary>
        public string CustomList1 => _customLists[0].Item1
                                         ? _customLists[0].Item2
                                         : (_customLists[0] = new Tuple<bool, string>(true, BusinessObject.CustomList1.HasValue ? GetCustomList(BusinessObject.CustomList1.Value)
                                                                                                                               : null)).Item2;

        /// <summary>
        /// Same scheme as CustomList1, using tuple slot 1.
        /// </summary>
        public string CustomList2 => _customLists[1].Item1
                                         ? _customLists[1].Item2
                                         : (_customLists[1] = new Tuple<bool, string>(true, BusinessObject.CustomList2.HasValue ? GetCustomList(BusinessObject.CustomList2.Value)
                                                                                                                               : null)).Item2;

        public string CustomList3 => _customLists[2].Item1
                                         ? _customLists[2].Item2
                                         : (_customLists[2] = new Tuple<bool, string>(true, BusinessObject.CustomList3.HasValue ? GetCustomList(BusinessObject.CustomList3.Value)
                                                                                                                               : null)).Item2;

        public string CustomField1 => BusinessObject.CustomField1;

        public string CustomField2 => BusinessObject.CustomField2;

        public string CustomField3 => BusinessObject.CustomField3;

        /// <summary>
        /// Concatenates the tags with no separator, since a null separator joins as an empty
        /// string; an empty or null tag collection gives null.
        /// </summary>
        public string Tags => BusinessObject.Tags?.Count > 0 ? string.Join(null, BusinessObject.Tags) : null;

        /// <summary>
        /// Returns null, with nothing cached, when slot 0 has no address; otherwise the address is
        /// formatted once and the text is kept.
        /// </summary>
        public string Address1Summary => StreetAddress1 == null ? null : _streetAddress1Summary ?? (_streetAddress1Summary = GetAddressSummary(StreetAddress1));

        public string Address2Summary => StreetAddress2 == null ? null : _streetAddress2Summary ?? (_streetAddress2Summary = GetAddressSummary(StreetAddress2));

        public string Address3Summary => StreetAddress3 == null ? null : _streetAddress3Summary ?? (_streetAddress3Summary = GetAddressSummary(StreetAddress3));

        public string Address4Summary => StreetAddress4 == null ? null : _streetAddress4Summary ?? (_streetAddress4Summary = GetAddressSummary(StreetAddress4));

        public string Address5Summary => StreetAddress5 == null ? null : _streetAddress5Summary ?? (_streetAddress5Summary = GetAddressSummary(StreetAddress5));

        /// <summary>
        /// Looks the slot up on first read; a null result, whether the slot is out of range or the
        /// load failed, is not cached, so the next read tries again.
        /// </summary>
        public VALNEVIK.Huxley.API.ValueObjects.IStreetAddress StreetAddress1 => _streetAddress1 ?? (_streetAddress1 = GetStreetAddressByIndex(Address1Index));

        public VALNEVIK.Huxley.API.ValueObjects.IStreetAddress StreetAddress2 => _streetAddress2 ?? (_streetAddress2 = GetStreetAddressByIndex(Address2Index));

        public VALNEVIK.Huxley.API.ValueObjects.IStreetAddress StreetAddress3 => _streetAddress3 ?? (_streetAddress3 = GetStreetAddressByIndex(Address3Index));

        public VALNEVIK.Huxley.API.ValueObjects.IStreetAddress StreetAddress4 => _streetAddress4 ?? (_streetAddress4 = GetStreetAddressByIndex(Address4Index));

        public VALNEVIK.Huxley.API.ValueObjects.IStreetAddress StreetAddress5 => _streetAddress5 ?? (_streetAddress5 = GetStreetAddressByIndex(Address5Index));

        /// <summary>
        /// Joins the three numbers of the first set, so reading it also fills the PhoneNumber102
        /// and PhoneNumber103 caches.
        /// </summary>
        public string Phone1Summary => _phone1Summary ?? (_phone1Summary = GetPhoneSummary(PhoneNumber101, PhoneNumber102, PhoneNumber103));

        public string PhoneNumber102 => _phoneNumber102 ?? (_phoneNumber102 = GetPhoneNumber02(Address1Index));

        public string PhoneNumber103 => _phoneNumber103 ?? (_phoneNumber103 = GetPhoneNumber03(Address1Index));

        public string Phone2Summary => _phone2Summary ?? (_phone2Summary = GetPhoneSummary(PhoneNumber201, PhoneNumber202, PhoneNumber203));

        /// <summary>
        /// All three numbers of the second set come from address slot 1.
        /// </summary>
        public string PhoneNumber201 => _phoneNumber201 ?? (_phoneNumber201 = GetPhoneNumber01(Address2Index));

        public string PhoneNumber202 => _phoneNumber202 ?? (_phoneNumber202 = GetPhoneNumber02(Address2Index));

        public string PhoneNumber203 => _phoneNumber203 ?? (_phoneNumber203 = GetPhoneNumber03(Address2Index));

        /// <summary>
        /// Email, web and contact name use the same per-slot caching as the phone numbers.
        /// </summary>
        public string EmailAddress1 => _emailAddress1 ?? (_emailAddress1 = GetEmailAddress(Address1Index));

        public string WebAddress1 => _webAddress1 ?? (_webAddress1 = GetWebAddress(Address1Index));

        public string ContactName1 => _contactName1 ?? (_contactName1 = GetContactName(Address1Index));

        public string EmailAddress2 => _emailAddress2 ?? (_emailAddress2 = GetEmailAddress(Address2Index));

        public string WebAddress2 => _webAddress2 ?? (_webAddress2 = GetWebAddress(Address2Index));

        public string ContactName2 => _contactName2 ?? (_contactName2 = GetContactName(Address2Index));

        public bool HasAttachment { get; set; }

        /// <summary>
        /// Returns null when the slot is beyond the last known index, the stored value when the
        /// slot is already loaded, and string.Empty when loading finds no lookup or no such slot;
        /// the other string getters below follow the same three outcomes.
        /// </summary>
        private string GetPhoneNumber01(int addressIndex)
        {
            if (addressIndex > _maxAddressIndexPossible)
            {
                return null;
            }

            if (_cardAddressSummaries.ContainsKey(addressIndex))
            {
                return _cardAddressSummaries[addressIndex].Phone01;
            }

            // Reached only when nothing has been loaded yet, because the loader fills every slot
            // in one pass; after it returns true the slot is guaranteed to be in the dictionary.
            return !LoadICardAddressSummaryIfExists(addressIndex) ? string.Empty : _cardAddressSummaries[addressIndex].Phone01;
        }

        private string GetPhoneNumber02(int addressIndex)
        {
            if (addressIndex > _maxAddressIndexPossible)
            {
                return null;
            }

            if (_cardAddressSummaries.ContainsKey(addressIndex))
            {
                return _cardAddressSummaries[addressIndex].Phone02;
            }

            return !LoadICardAddressSummaryIfExists(addressIndex) ? string.Empty : _cardAddressSummaries[addressIndex].Phone02;
        }

        private string GetPhoneNumber03(int addressIndex)
        {
            if (addressIndex > _maxAddressIndexPossible)
            {
                return null;
            }

            if (_cardAddressSummaries.ContainsKey(addressIndex))
            {
                return _cardAddressSummaries[addressIndex].Phone03;
            }

            return !LoadICardAddressSummaryIfExists(addressIndex) ? string.Empty : _cardAddressSummaries[addressIndex].Phone03;
        }

        private string GetEmailAddress(int addressIndex)
        {
            if (addressIndex > _maxAddressIndexPossible)
            {
                return null;
            }

            if (_cardAddressSummaries.ContainsKey(addressIndex))
            {
                return _cardAddressSummaries[addressIndex].EmailAddress;
            }

            return !LoadICardAddressSummaryIfExists(addressIndex) ? string.Empty : _cardAddressSummaries[addressIndex].EmailAddress;
        }

        private string GetWebAddress(int addressIndex)
        {
            if (addressIndex > _maxAddressIndexPossible)
            {
                return null;
            }

            if (_cardAddressSummaries.ContainsKey(addressIndex))
            {
                return _cardAddressSummaries[addressIndex].WebAddress;
            }

            return !LoadICardAddressSummaryIfExists(addressIndex) ? string.Empty : _cardAddressSummaries[addressIndex].WebAddress;
        }

        private string GetContactName(int addressIndex)
        {
            if (addressIndex > _maxAddressIndexPossible)
            {
                return null;
            }

            if (_cardAddressSummaries.ContainsKey(addressIndex))
            {
                return _cardAddressSummaries[addressIndex].ContactName;
            }

            return !LoadICardAddressSummaryIfExists(addressIndex) ? string.Empty : _cardAddressSummaries[addressIndex].ContactName;
        }

        /// <summary>
        /// Unlike the string getters, a failed load gives null here; the stored summary entry
        /// itself is returned as the street address.
        /// </summary>
        private VALNEVIK.Huxley.API.ValueObjects.IStreetAddress GetStreetAddressByIndex(int addressIndex)
        {
            if (addressIndex > _maxAddressIndexPossible)
            {
                return null;
            }

            if (_cardAddressSummaries.ContainsKey(addressIndex))
            {
                return _cardAddressSummaries[addressIndex];
            }

            return !LoadICardAddressSummaryIfExists(addressIndex) ? null : _cardAddressSummaries[addressIndex];
        }

        /// <summary>
        /// Fetches the card's address lookup from the context's object cache by card Id and copies
        /// every address into the dictionary, so one fetch serves all five slots, then reports
        /// whether the requested slot exists.
        /// </summary>
        private bool LoadICardAddressSummaryIfExists(int addressIndex)
        {
            if (_cardAddressSummaries.ContainsKey(addressIndex))
            {
                return true;
            }

            // Load all addresses on first call, no need to go back to DB again and again

            if (!((IUIObjectCache)Context).TryGetLookupObject(Id, out ICardAddressLookup cardAddressLookup))
            {
                // A missing lookup leaves _maxAddressIndexPossible at int.MaxValue and the
                // dictionary empty, so the next getter call asks the cache again.
                return false;
            }

            // An empty address array gives -1, so the loop adds nothing and every later getter
            // returns null at once.
            _maxAddressIndexPossible = cardAddressLookup.Addresses.Length - 1;
            for (int i = 0; i <= _maxAddressIndexPossible; i++)
            {
                _cardAddressSummaries[i] = cardAddressLookup.Addresses[i];
            }

            // For example, with three addresses and a request for slot 4, slots 0 to 2 are stored
            // and this returns false.
            return addressIndex <= _maxAddressIndexPossible;
        }

        private string GetAddressSummary(VALNEVIK.Huxley.API.ValueObjects.IStreetAddress streetAddress)
        {
            // Line breaks in the street are flattened first; a blank street becomes null and is
            // then dropped by the filter below.
            string[] addresses = { ReplaceCrlfWithSpace(streetAddress.Street), streetAddress.City, streetAddress.State, streetAddress.PostalCode, streetAddress.Country };

            // Only non-blank parts are kept, so Street "A\r\nB", City "C", a null State,
            // PostalCode "D" and an empty Country give "A B, C, D"; Trim strips spaces only at the
            // two ends of the joined text.
            return string.Join(", ", addresses.Where(part => !string.IsNullOrWhiteSpace(part))).Trim(' ');
        }

        private string GetPhoneSummary(string phoneNumber1, string phoneNumber2, string phoneNumber3)
        {
            string[] phoneNumbers = { phoneNumber1, phoneNumber2, phoneNumber3 };

            // Blank numbers are skipped, so "A", "" and "B" give "A, B", and three blanks give an
            // empty string.
            return string.Join(", ", phoneNumbers.Where(number => !string.IsNullOrWhiteSpace(number))).Trim(' ');
        }

        private string GetCustomList(int id)
        {
            // Null when the cache holds no custom list value for this id.
            return !((IUIObjectCache)Context).TryGetLookupObject(id, out ICustomListValueLookup customList) ? null : customList.Value;
        }

        public string ReplaceCrlfWithSpace(string src)
        {
            // Null, empty or whitespace-only input returns null, as does input that is blank once
            // its carriage returns are removed.
            if (string.IsNullOrWhiteSpace(src))
            {
                return null;
            }

            // Removing "\r" first turns each "\r\n" pair into a single space, so "A\r\nB" gives "A
            // B".
            string s = src.Replace("\r", "");

            return string.IsNullOrWhiteSpace(s) ? null : s.Replace("\n", " ");
        }
    }
}

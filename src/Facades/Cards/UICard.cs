/*
 * Wraps a card business object for the UI. Most properties read and write the card directly, and
 * the attribute on each mapped property names the business-object property it stands for. The
 * wrapper also builds and caches richer objects on first access: the currency lookup, custom list
 * and custom field definitions and values, the card image, addresses and the current balance. It
 * gets these from services created through Context each time a service property is read. The
 * Inject methods fill the same caches ahead of time. The custom list value getters need
 * InjectCustomListValues, and the custom list definitions, to be in place before they are read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.CustomFields;
using VALNEVIK.Huxley.UI.Model.Facades.Settings;
using VALNEVIK.Huxley.UI.Model.Facades.Users;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Currency;
using VALNEVIK.Huxley.UI.Model.Facades.CustomLists;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UICard : UIEntity<ICard>
    {
        /// <summary>
        /// Custom list values given by InjectCustomListValues. The uiCustomListValue getter looks
        /// in these first, before it asks the service.
        /// </summary>
        private IEnumerable<ICustomListValue> _customListValues;
        /// <summary>
        /// Ids of the injected custom list values. The uiCustomListValue getter reads this without
        /// a null check, so it must be set before any card that has custom list ids builds its
        /// values.
        /// </summary>
        private IEnumerable<int> _allcustomListValueIds;
        /// <summary>
        /// Currency id that stands for the local currency. AssignedCurrency maps a null
        /// AssignedCurrencyId and this id to each other.
        /// </summary>
        private const int localCurrencyId = 0;
        /// <summary>
        /// Cached currency lookup. It is built on the first read of AssignedCurrency, or replaced
        /// by its setter.
        /// </summary>
        private UICurrencyLookup _uiCurrencyLookup;
        /// <summary>
        /// All custom list definitions, loaded once by GetCustomListByTypeIndex or supplied by
        /// InjectCustomLists. The uiCustomListValue getter also reads it to find each value's
        /// parent list.
        /// </summary>
        private IEnumerable<ICustomList> _customList;
        private IEnumerable<ICustomField> _customField;
        /// <summary>
        /// Rebuilt from scratch on each read of uiCustomListValue while the card has custom list
        /// ids.
        /// </summary>
        private IList<UICustomListValue> _uiCustomListValue;
        /// <summary>
        /// Last lookup resolved for list slot 0 (1 and 3 follow for slots 1 and 2). The getters
        /// overwrite it only when a matching value is found, so an older lookup stays after its
        /// value disappears.
        /// </summary>
        private UICustomListValueLookup _customListValue1;
        private UICustomListValueLookup _customListValue2;
        private UICustomListValueLookup _customListValue3;
        /// <summary>
        /// Last text seen for custom field index 0 (the next two hold indexes 1 and 2). The getter
        /// returns it when the card has no entry for that index.
        /// </summary>
        private string _customFieldValue1;
        private string _customFieldValue2;
        private string _customFieldValue3;
        private UICardImage _uiCardImage;
        private IUIAmount _currentBalance;
        private UICardAddress _cardAddress1;
        private UICardAddress _cardAddress2;
        private UICardAddress _cardAddress3;
        private UICardAddress _cardAddress4;
        private UICardAddress _cardAddress5;
        private UICardActivityList activityList;

        /// <summary>
        /// Base constructor users must use
        /// </summary>
        /// <param name="card">The card business object</param>
        public UICard(ICard card)
            : base(card) { }

        public Guid? Uid
        {
            get { return BusinessObject.UID; }
        }

        [BusinessEntityPropertyMappingAttribute("Identifier")]
        public string CardID
        {
            get { return BusinessObject.Identifier; }
            set
            {
                // An empty string is swapped for the localised default card ID. Null is passed
                // through unchanged, and so are non-empty strings. The Identifier property further
                // down writes without this substitution.
                BusinessObject.Identifier = value == String.Empty ? Languages.DEFAULT_CARD_ID : value; 

            }
        }

        [BusinessEntityPropertyMappingAttribute("IsIndividual")]
        public Designation DesignationType
        {
            // Maps the card's individual flag to the two-valued enum: false reads as Company and
            // true as Individual.
            get
            {
                if (!BusinessObject.IsIndividual)
                {
                    return Designation.Company;
                }
                else
                {
                    return Designation.Individual;
                }
            }
            set
            {
                // Any value other than Individual, including enum values outside the two named
                // ones, clears the individual flag.
                if (Designation.Individual == value)
                {
                    BusinessObject.IsIndividual = true;
                }
                else
                {
                    BusinessObject.IsIndividual = false;
                }
            }
        }
        
        /// <summary>
        /// Determines whether the card's amounts are displayed in local or original currency.
        /// </summary>
        [BusinessEntityPropertyMappingAttribute("IsDisplayLocalCurrency")]
        public DisplayAmount DisplayAmountType
        {
            get 
            { 
                if (!BusinessObject.IsDisplayLocalCurrency)
                {
                    return DisplayAmount.Origin;
                }
                else 
                {
                    return DisplayAmount.Local;
                }
            }
            set 
            {
                // A card with no assigned currency can only display local amounts, so Local is
                // stored whatever value is given. Example: AssignedCurrencyId null with Origin
                // requested gives IsDisplayLocalCurrency true. AssignedCurrencyId 5 with Origin
                // requested gives false.
                if (!AssignedCurrencyId.HasValue || (DisplayAmount.Local == value))
                {
                    BusinessObject.IsDisplayLocalCurrency = true;
                }
                else 
                {
                    BusinessObject.IsDisplayLocalCurrency = false;
                }
            }
        }

        [BusinessEntityPropertyMappingAttribute("CompanyName")]
        public string CompanyName
        {
            get { return BusinessObject.CompanyName; }
            set { BusinessObject.CompanyName = value; }
        }

        public string SupplierAbn
        {
            get { return BusinessObject.SupplierAbn; }
        }

        [BusinessEntityPropertyMappingAttribute("Name")]
        public string LastName
        {
            get { return BusinessObject.Name; }
            set { BusinessObject.Name = value; }
        }

        [BusinessEntityPropertyMappingAttribute("Name2")]
        public string Name2
        {
            get { return BusinessObject.Name2; }
            set { BusinessObject.Name2 = value; }
        }

        public CardType Type
        {
            get { return BusinessObject.Type; }
        }

        /// <summary>
        /// Since
        /// </summary>  
        public DateTime? Since
        {
            get
            {
                return BusinessObject.HistoryAssociatedSince;
            }
            set
            {
                BusinessObject.HistoryAssociatedSince = value;
            }
        }
        
        public string TypeText
        {
            get
            {
                // Reads Context.ProductProfile without a null check on Context. StringType below
                // is the variant that allows a null Context.
                return BusinessObject.Type.GetLocalisedText(this.Context.ProductProfile);
            }
        }

        /// <summary>
        /// Card's assigned currency. In this version of VALNEVIK Account Right, it applies to customer card and supplier card.
        /// </summary>
        [BusinessEntityPropertyMappingAttribute("AssignedCurrency")]
        public UICurrencyLookup AssignedCurrency
        {
            get 
            {
                // Built once and then returned from the cache, so later changes to
                // AssignedCurrencyId made without this setter are not reflected here.
                if (_uiCurrencyLookup == null)
                {
                    // A null id or the local id both build the lookup for id 0. A foreign id such
                    // as 7 builds the lookup for 7.
                    if (AssignedCurrencyId.HasValue && AssignedCurrencyId.Value != localCurrencyId)
                    {
                        _uiCurrencyLookup = BuildLookup<UICurrencyLookup, ICurrencyLookup>(AssignedCurrencyId);
                    }
                    else
                    {
                        _uiCurrencyLookup = BuildLookup<UICurrencyLookup, ICurrencyLookup>(localCurrencyId);
                    }
                }
                return _uiCurrencyLookup;
            }
            set 
            {
                _uiCurrencyLookup = value;
                // The reverse of the getter: a null lookup, or one whose Id is 0, clears
                // AssignedCurrencyId. This in turn makes the DisplayAmountType setter force Local.
                AssignedCurrencyId = (_uiCurrencyLookup == null || _uiCurrencyLookup.Id == localCurrencyId)?
                                                 (int?)null:
                                                 _uiCurrencyLookup.Id;
 
            }
        }

        /// <summary>
        /// If the card is customer card, supplier card or bank card, return the custom list values
        /// </summary>
        public IList<int> CustomListValues
        {
            get
            {
                // The card's own list of selected custom list value ids. The CustomListValueN
                // setters edit it in place.
                return BusinessObject.CustomListValues;
            }
        }
        
        /// <summary>
        /// A new service is requested from Context on every read. Callers that loop should keep the
        /// instance.
        /// </summary>
        public ICustomListValueService CustomListService
        {
            get
            {
                return Context.CreateService<ICustomListValueService>(false);
            }
        }

        public ICustomListService CustomLServ
        {
            get
            {
                return Context.CreateService<ICustomListService>(false);
            }
        }

        /// <summary>
        /// Label for the card type's first custom list: the list's name followed by a colon. Card
        /// types other than the four named ones use the customer lists. If no list matches, the
        /// call to Name on a null result throws.
        /// </summary>
        public string CustomList1
        {
            get
            {
                string customListName;
                switch (this.Type)
                {
                    case CardType.Customer:
                        customListName = GetCustomListByTypeIndex(CustomListType.CustomerCustomListType, 0).Name;
                        break;
                    case CardType.Supplier:
                        customListName = GetCustomListByTypeIndex(CustomListType.SupplierCustomListType, 0).Name;
                        break;
                    case CardType.Bank:
                        customListName = GetCustomListByTypeIndex(CustomListType.BankCustomListType, 0).Name;
                        break;
                    case CardType.Employee:
                        customListName = GetCustomListByTypeIndex(CustomListType.EmployeeCustomListType, 0).Name;
                        break;
                    default:
                        customListName = GetCustomListByTypeIndex(CustomListType.CustomerCustomListType, 0).Name;
                        break;
                }
                return customListName+":";
            }
        }

        public string CustomList2
        {
            get
            {
                string customListName;
                switch (this.Type)
                {
                    case CardType.Customer:
                        customListName = GetCustomListByTypeIndex(CustomListType.CustomerCustomListType, 1).Name;
                        break;
                    case CardType.Supplier:
                        customListName = GetCustomListByTypeIndex(CustomListType.SupplierCustomListType, 1).Name;
                        break;
                    case CardType.Bank:
                        customListName = GetCustomListByTypeIndex(CustomListType.BankCustomListType, 1).Name;
                        break;
                    case CardType.Employee:
                        customListName = GetCustomListByTypeIndex(CustomListType.EmployeeCustomListType, 1).Name;
                        break;

                    default:
                        customListName = GetCustomListByTypeIndex(CustomListType.CustomerCustomListType, 1).Name;
                        break;
                }
                return customListName+":";
            }
        }

        /// <summary>
        /// Returns the first definition matching both the list type and the zero-based slot, or
        /// null when none does.
        /// </summary>
        public ICustomList GetCustomListByTypeIndex(CustomListType customListType, int index)
        {
            // Loads every custom list once and reuses it for all later lookups on this card,
            // unless InjectCustomLists has already supplied the set.
            if (_customList == null)
            {
                _customList = this.CustomLServ.GetAllCustomLists();
            }
            return _customList.Where(p => p.ListIndex == index && p.Type == customListType).FirstOrDefault();
        }

        /// <summary>
        /// Fills the custom field definition cache so that GetCustomFieldByTypeIndex makes no
        /// service call. A null argument leaves the cache empty, and the next lookup then loads
        /// from the service.
        /// </summary>
        public void InjectCustomFields(IEnumerable<ICustomField> list) 
        {
            _customField = list;
        }
        /// <summary>
        /// Fills the custom list definition cache. uiCustomListValue also needs this cache to
        /// resolve parent lists, so inject it, or call GetCustomListByTypeIndex, before reading
        /// CustomListValueN.
        /// </summary>
        public void InjectCustomLists(IEnumerable<ICustomList> list)
        {
            _customList = list;
        }
        /// <summary>
        /// Same pattern as GetCustomListByTypeIndex, but matched on FieldIndex and custom field
        /// type, with its own cache.
        /// </summary>
        public ICustomField GetCustomFieldByTypeIndex(CustomFieldType customFieldType, int index)
        {
            if (_customField == null)
            {
                _customField = CustomFieldService.GetAllCustomFields();
            }
            return _customField.Where(p => p.FieldIndex == index && p.Type == customFieldType).FirstOrDefault();
        }

        public string CustomList3
        {
            get
            {
                string customListName;
                switch (this.Type)
                {
                    case CardType.Customer:
                        customListName = GetCustomListByTypeIndex(CustomListType.CustomerCustomListType, 2).Name;
                        break;
                    case CardType.Supplier:
                        customListName = GetCustomListByTypeIndex(CustomListType.SupplierCustomListType, 2).Name;
                        break;
                    case CardType.Bank:
                        customListName = GetCustomListByTypeIndex(CustomListType.BankCustomListType, 2).Name;
                        break;
                    case CardType.Employee:
                        customListName = GetCustomListByTypeIndex(CustomListType.EmployeeCustomListType, 2).Name;
                        break;

                    default:
                        customListName = GetCustomListByTypeIndex(CustomListType.CustomerCustomListType, 2).Name;
                        break;
                }
                return customListName+":";
            }
        }

        /// <summary>
        /// Builds a UI value for every id in the card's CustomListValues, in list order, each
        /// linked to its parent custom list. Injected values are used where present. Only ids
        /// missing from the injected set are fetched, in one service call. With no ids the list is
        /// not rebuilt, and whatever list was built earlier (or null) is returned.
        /// </summary>
        private IList<UICustomListValue> uiCustomListValue
        {
            get
            {
                if (CustomListValues.Count > 0)
                {
                    _uiCustomListValue = new List<UICustomListValue>();
                    IEnumerable<ICustomListValue> list = null;
                    // Example: card ids [4, 9, 12] with injected ids [4, 12] gives [9], so only id
                    // 9 is fetched.
                    var ids = CustomListValues.Where(x => !_allcustomListValueIds.Contains(x)).ToList();
                    if (ids.Any())
                    { 
                        list = CustomListService.GetMultipleItemsById(ids);
                    }
                    // The whole id list is walked, not just the fetched ids, so the result keeps
                    // the card's order and has one entry per id, duplicates included.
                    foreach (int id in CustomListValues)
                    {
                        // Injected values take priority. The service result is searched only when
                        // the injected set has no entry for the id.
                        var listValue = _customListValues.FirstOrDefault(x => x.Id == id);
                        if(listValue == null && list != null)
                        {
                            listValue = list.FirstOrDefault(x => x.Id == id);
                        }
                        var uilistvalue = BuildUIObject<ICustomListValue, UICustomListValue>(listValue);
                        // The parent list is found in _customList by the value's CustomListId. The
                        // slot getters then filter on this parent's Type and ListIndex.
                        uilistvalue.ParentCustomList = BuildUIObject<ICustomList, UICustomList>(_customList.FirstOrDefault(x => x.Id == listValue.CustomListId));
                        _uiCustomListValue.Add(uilistvalue);
                    }
                }
                return _uiCustomListValue;
            }
        }

        /// <summary>
        /// Resolves which of the card's selected values belongs to slot 0 of the custom list type
        /// that matches the card type, and returns it as a lookup. All three slot properties map to
        /// the same CustomListValues business property.
        /// </summary>
        [BusinessEntityPropertyMappingAttribute("CustomListValues")]
        public UICustomListValueLookup CustomListValue1
        {
            get
            {
                // Reading uiCustomListValue rebuilds the whole list each time, so this getter can
                // call the service again on every read.
                if (uiCustomListValue != null)
                {

                    UICustomListValue value = null;
                    switch (this.Type)
                    {
                        case CardType.Customer:
                            value = uiCustomListValue
                                    .Where(x => x != null)
                                    .Where(x => x.ParentCustomList.Type == CustomListType.CustomerCustomListType)
                                    .Where(x => x.ParentCustomList.ListIndex == 0)
                                    .FirstOrDefault();
                            break;
                        case CardType.Supplier:
                            value = uiCustomListValue
                                    .Where(x => x != null)
                                    .Where(x => x.ParentCustomList.Type == CustomListType.SupplierCustomListType)
                                    .Where(x => x.ParentCustomList.ListIndex == 0)
                                    .FirstOrDefault();
                            break;
                        case CardType.Bank:
                            value = uiCustomListValue
                                    .Where(x => x != null)
                                    .Where(x => x.ParentCustomList.Type == CustomListType.BankCustomListType)
                                    .Where(x => x.ParentCustomList.ListIndex == 0)
                                    .FirstOrDefault();
                            break;
                        case CardType.Employee:
                            value = uiCustomListValue
                                    .Where(x => x != null)
                                    .Where(x => x.ParentCustomList.Type == CustomListType.EmployeeCustomListType)
                                    .Where(x => x.ParentCustomList.ListIndex == 0)
                                    .FirstOrDefault();
                            break;
                        default:
                            value = uiCustomListValue
                                     .Where(x => x != null)
                                     .Where(x => x.ParentCustomList.Type == CustomListType.CustomerCustomListType)
                                     .Where(x => x.ParentCustomList.ListIndex == 0)
                                     .FirstOrDefault();
                            break;
                    }
                    // When no value matches, the earlier lookup is returned unchanged, so a
                    // cleared slot can still show its old value until something is assigned.
                    if (value != null)
                    {
                        _customListValue1 = BuildLookup<UICustomListValueLookup, ICustomListValueLookup>(value.Id);
                    }
                }
                return _customListValue1;
            }
            // With a current lookup, the setter finds that lookup's id in CustomListValues and
            // either replaces it with the new id or removes it when the new value is null. Without
            // a current lookup, it records the value and appends its id if not already present. If
            // the current id is not in the list, nothing changes.
            set
            {
                if (_customListValue1 != null)
                {
                    int i = 0;
                    // Tracks the position by hand so the matching slot can be replaced or removed
                    // by index. The loop returns right after the change, so the list is not
                    // modified while it is being enumerated further.
                    foreach (int id in CustomListValues)
                    {
                        if (id == _customListValue1.Id)
                        {
                            if (value != null)
                            {
                                // Replaces in place, keeping the id's position. The cached lookup
                                // is not reassigned here; the getter picks up the new id on its
                                // next read.
                                CustomListValues[i] = value.Id;
                                return;
                            }
                            else
                            {
                                // Clearing the slot removes the id from the card. The cached
                                // lookup keeps the old value until the getter runs.
                                this.CustomListValues.RemoveAt(i);
                                return;
                            }
                        }
                        i++;
                    }
                }
                else
                {
                    _customListValue1 = value;
                    // The Contains check avoids adding a duplicate id when the same value is
                    // assigned twice.
                    if (value != null && !CustomListValues.Contains(value.Id))
                    {
                        CustomListValues.Add(value.Id);
                    }
                }

            }
        }

        /// <summary>
        /// Same as CustomListValue1 for slot 1.
        /// </summary>
        [BusinessEntityPropertyMappingAttribute("CustomListValues")]
        public UICustomListValueLookup CustomListValue2
        {
            get
            {
                if (uiCustomListValue != null)
                {
                    UICustomListValue value = null;
                    switch (this.Type)
                    {
                        case CardType.Customer:
                            value = uiCustomListValue
                                    .Where(x => x != null)
                                    .Where(x => x.ParentCustomList.Type == CustomListType.CustomerCustomListType)
                                    .Where(x => x.ParentCustomList.ListIndex == 1)
                                    .FirstOrDefault();
                            break;
                        case CardType.Supplier:
                            value = uiCustomListValue
                                    .Where(x => x != null)
                                    .Where(x => x.ParentCustomList.Type == CustomListType.SupplierCustomListType)
                                    .Where(x => x.ParentCustomList.ListIndex == 1)
                                    .FirstOrDefault();
                            break;
                        case CardType.Bank:
                            value = uiCustomListValue
                                    .Where(x => x != null)
                                    .Where(x => x.ParentCustomList.Type == CustomListType.BankCustomListType)
                                    .Where(x => x.ParentCustomList.ListIndex == 1)
                                    .FirstOrDefault();
                            break;
                        case CardType.Employee:
                            value = uiCustomListValue
                                    .Where(x => x != null)
                                    .Where(x => x.ParentCustomList.Type == CustomListType.EmployeeCustomListType)
                                    .Where(x => x.ParentCustomList.ListIndex == 1)
                                    .FirstOrDefault();
                            break;
                        default:
                            value = uiCustomListValue
                                        .Where(x => x != null)
                                        .Where(x => x.ParentCustomList.Type == CustomListType.CustomerCustomListType)
                                        .Where(x => x.ParentCustomList.ListIndex == 1)
                                        .FirstOrDefault();
                            break;
                    }
                    if (value != null)
                    {
                        _customListValue2 = BuildLookup<UICustomListValueLookup, ICustomListValueLookup>(value.Id);
                    }
                }
                return _customListValue2;
            }
            set
            {
                // Unlike slots 0 and 2, assigning the lookup object already cached skips the
                // search. That assignment falls into the else branch, which stores it again and
                // adds its id only if missing.
                if (_customListValue2 != null && _customListValue2 != value)
                {
                    int i = 0;
                    foreach (int id in CustomListValues)
                    {
                        if (id == _customListValue2.Id)
                        {
                            if (value != null)
                            {
                                CustomListValues[i] = value.Id;
                                return;
                            }
                            else
                            {
                                this.CustomListValues.RemoveAt(i);
                                return;
                            }
                        }
                        i++;
                    }
                }
                else
                {
                    _customListValue2 = value;
                    if (value != null && !CustomListValues.Contains(value.Id))
                    {
                        CustomListValues.Add(value.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Same as CustomListValue1 for slot 2, including the unconditional search when a lookup is
        /// cached.
        /// </summary>
        [BusinessEntityPropertyMappingAttribute("CustomListValues")]
        public UICustomListValueLookup CustomListValue3
        {
            get
            {
                if (uiCustomListValue != null)
                {
                    UICustomListValue value = null;
                    switch (this.Type)
                    {
                        case CardType.Customer:
                            value = uiCustomListValue
                                    .Where(x => x != null)
                                    .Where(x => x.ParentCustomList.Type == CustomListType.CustomerCustomListType)
                                    .Where(x => x.ParentCustomList.ListIndex == 2)
                                    .FirstOrDefault();
                            break;
                        case CardType.Supplier:
                            value = uiCustomListValue
                                    .Where(x => x != null)
                                    .Where(x => x.ParentCustomList.Type == CustomListType.SupplierCustomListType)
                                    .Where(x => x.ParentCustomList.ListIndex == 2)
                                    .FirstOrDefault();
                            break;
                        case CardType.Bank:
                            value = uiCustomListValue
                                    .Where(x => x != null)
                                    .Where(x => x.ParentCustomList.Type == CustomListType.BankCustomListType)
                                    .Where(x => x.ParentCustomList.ListIndex == 2)
                                    .FirstOrDefault();
                            break;
                        case CardType.Employee:
                            value = uiCustomListValue
                                    .Where(x => x != null)
                                    .Where(x => x.ParentCustomList.Type == CustomListType.EmployeeCustomListType)
                                    .Where(x => x.ParentCustomList.ListIndex == 2)
                                    .FirstOrDefault();
                            break;
                        default:
                            value = uiCustomListValue
                                    .Where(x => x != null)
                                    .Where(x => x.ParentCustomList.Type == CustomListType.CustomerCustomListType)
                                    .Where(x => x.ParentCustomList.ListIndex == 2)
                                    .FirstOrDefault();
                            break;
                    }
                    if (value != null)
                    {
                        _customListValue3 = BuildLookup<UICustomListValueLookup, ICustomListValueLookup>(value.Id);
                    }
                }
                return _customListValue3;
            }
            set
            {
                // Any assignment while a lookup is cached goes through the id search, even when
                // the same object is assigned again.
                if (_customListValue3 != null)
                {
                    int i = 0;
                    foreach (int id in CustomListValues)
                    {
                        if (id == _customListValue3.Id)
                        {
                            if (value != null)
                            {
                                CustomListValues[i] = value.Id;
                                return;
                            }
                            else
                            {
                                this.CustomListValues.RemoveAt(i);
                                return;
                            }
                        }
                        i++;
                    }
                }
                else
                {
                    _customListValue3 = value;
                    if (value != null && !CustomListValues.Contains(value.Id))
                    {
                        CustomListValues.Add(value.Id);
                    }
                }
            }
        }

        [BusinessEntityPropertyMappingAttribute("Notes")]
        public string Notes
        {
            get { return BusinessObject.Notes; }
            set { BusinessObject.Notes = value; }
        }

        /// <summary>
        /// A new custom field service is requested from Context on each read.
        /// </summary>
        public ICustomFieldService CustomFieldService
        {
            get
            {
                return Context.CreateService<ICustomFieldService>(false); 
            }
        }

        /// <summary>
        /// Label for the card type's first custom field: the field's name followed by a colon. Bank
        /// cards use the banking field type, and unlisted card types use the customer fields.
        /// </summary>
        public string CustomField1
        {
            get
            {
                string customFieldName;
                switch (this.Type)
                {
                    case CardType.Customer:
                        customFieldName = GetCustomFieldByTypeIndex(CustomFieldType.CustomerCustomFieldType, 0).Name;
                        break;
                    case CardType.Supplier:
                        customFieldName = GetCustomFieldByTypeIndex(CustomFieldType.SupplierCustomFieldType, 0).Name;
                        break;
                    case CardType.Bank:
                        customFieldName = GetCustomFieldByTypeIndex(CustomFieldType.BankingCustomFieldType, 0).Name;
                        break;
                    case CardType.Employee:
                        customFieldName = GetCustomFieldByTypeIndex(CustomFieldType.EmployeeCustomFieldType, 0).Name;
                        break;
                    default:
                        customFieldName = GetCustomFieldByTypeIndex(CustomFieldType.CustomerCustomFieldType, 0).Name;
                        break;
                }
                return customFieldName+":";
            }
        }
        public string CustomField2
        {
            get
            {
                string customFieldName;
                switch (this.Type)
                {
                    case CardType.Customer:
                        customFieldName = GetCustomFieldByTypeIndex(CustomFieldType.CustomerCustomFieldType, 1).Name;
                        break;
                    case CardType.Supplier:
                        customFieldName = GetCustomFieldByTypeIndex(CustomFieldType.SupplierCustomFieldType, 1).Name;
                        break;
                    case CardType.Bank:
                        customFieldName = GetCustomFieldByTypeIndex(CustomFieldType.BankingCustomFieldType, 1).Name;
                        break;
                    case CardType.Employee:
                        customFieldName = GetCustomFieldByTypeIndex(CustomFieldType.EmployeeCustomFieldType, 1).Name;
                        break;
                    default:
                        customFieldName = GetCustomFieldByTypeIndex(CustomFieldType.CustomerCustomFieldType, 1).Name;
                        break;
                }
                return customFieldName+":";
            }
        }
        public string CustomField3
        {
            get
            {
                string customFieldName;
                switch (this.Type)
                {
                    case CardType.Customer:
                        customFieldName = GetCustomFieldByTypeIndex(CustomFieldType.CustomerCustomFieldType, 2).Name;
                        break;
                    case CardType.Supplier:
                        customFieldName = GetCustomFieldByTypeIndex(CustomFieldType.SupplierCustomFieldType, 2).Name;
                        break;
                    case CardType.Bank:
                        customFieldName = GetCustomFieldByTypeIndex(CustomFieldType.BankingCustomFieldType, 2).Name;
                        break;
                    case CardType.Employee:
                        customFieldName = GetCustomFieldByTypeIndex(CustomFieldType.EmployeeCustomFieldType, 2).Name;
                        break;
                    default:
                        customFieldName = GetCustomFieldByTypeIndex(CustomFieldType.CustomerCustomFieldType, 2).Name;
                        break;
                }
                return customFieldName+":";
            }
        }

        /// <summary>
        /// Access the card's custom field values.
        /// </summary>
        public UICardCustomFieldValueList CustomFieldValues
        {
            // Returns a new wrapper around the card's custom field values on every read, with this
            // card's context and validator attached. Returns null when the card has no collection.
            get
            {
                if (BusinessObject.CustomFieldValues != null)
                {
                    UICardCustomFieldValueList uiList = new UICardCustomFieldValueList(BusinessObject.CustomFieldValues);
                    uiList.SetContext(Context);
                    uiList.SetValidator(ValidationService);

                    return uiList;
                }
                return null;
            }

        }

        /// <summary>
        /// Text of the custom field value at index 0. The setter adds a new value when the card has
        /// none for that index and otherwise updates the existing one. The other two fields work
        /// the same way for indexes 1 and 2.
        /// </summary>
        [BusinessEntityPropertyMappingAttribute("Value")]
        public string CustomFieldValue1
        {
            get
            {
                // A null collection skips the lookup, and the cached text from an earlier read or
                // write is returned.
                if (CustomFieldValues != null)
                {
                    var value = CustomFieldValues
                            .Where(x => x.Index == 0)
                            .FirstOrDefault();
                    if (value != null)
                    {
                        _customFieldValue1 = value.Value;
                    }
                }
                // Whatever text was cached last is returned when the card has no entry at index 0.
                return _customFieldValue1;
            }
            set
            {
                _customFieldValue1 = value;
                // Each CustomFieldValues access builds a new wrapper, so the check and the update
                // below read separate wrappers over the same business collection. The setter needs
                // that collection to be non-null.
                if (CustomFieldValues.Where(x => x.Index == 0).FirstOrDefault() == null)
                {
                    // A new value object comes from the card service. It is added straight to the
                    // business collection so the next wrapper built includes it.
                    ICardCustomFieldValue cardCfValue = CardService.GetNewCardCustomFieldValue();
                    cardCfValue.Index = 0;
                    cardCfValue.Value = value;
                    BusinessObject.CustomFieldValues.Add(cardCfValue);
                }
                else
                {
                    // An entry already exists at index 0, so its text is set through the wrapper
                    // item rather than by adding a second entry.
                    CustomFieldValues.Where(x => x.Index == 0).FirstOrDefault().Value = value;
                }
            }
        }

        /// <summary>
        /// Same as CustomFieldValue1 for index 1.
        /// </summary>
        [BusinessEntityPropertyMappingAttribute("Value")]
        public string CustomFieldValue2
        {
            get
            {
                if (CustomFieldValues != null)
                {
                    var value = CustomFieldValues
                            .Where(x => x.Index == 1)
                            .FirstOrDefault();
                    if (value != null)
                    {
                        _customFieldValue2 = value.Value;
                    }
                }
                return _customFieldValue2;
            }
            set
            {
                _customFieldValue2 = value;
                if (CustomFieldValues.Where(x => x.Index == 1).FirstOrDefault() == null)
                {
                    ICardCustomFieldValue cardCfValue = CardService.GetNewCardCustomFieldValue();
                    cardCfValue.Index = 1;
                    cardCfValue.Value = value;
                    BusinessObject.CustomFieldValues.Add(cardCfValue);

                }
                else
                {
                    CustomFieldValues.Where(x => x.Index == 1).FirstOrDefault().Value = value;
                }
            }
        }

        /// <summary>
        /// Same as CustomFieldValue1 for index 2.
        /// </summary>
        [BusinessEntityPropertyMappingAttribute("Value")]
        public string CustomFieldValue3
        {
            get
            {
                if (CustomFieldValues != null)
                {
                    var value = CustomFieldValues
                            .Where(x => x.Index == 2)
                            .FirstOrDefault();
                    if (value != null)
                    {
                        _customFieldValue3 = value.Value;
                    }
                }
                return _customFieldValue3;
            }
            set
            {
                _customFieldValue3 = value;
                if (CustomFieldValues.Where(x => x.Index == 2).FirstOrDefault() == null)
                {
                    ICardCustomFieldValue cardCfValue = CardService.GetNewCardCustomFieldValue();
                    cardCfValue.Index = 2;
                    cardCfValue.Value = value;
                    BusinessObject.CustomFieldValues.Add(cardCfValue);
                }
                else
                {
                    CustomFieldValues.Where(x => x.Index == 2).FirstOrDefault().Value = value;
                }
            }
        }



        [BusinessEntityPropertyMappingAttribute("IsIndividual")]
        public bool IsIndividual
        {
            get { return BusinessObject.IsIndividual; }
            set 
            { 
                BusinessObject.IsIndividual = value;
            }
        }

        /// <summary>
        /// Returns the full card name, as it should be displayed in card names on the Card List, 
        /// and card name in Card Information, if this card is an individual card, Name will be name, name2, otherwise company cardname
        /// </summary>
        public string CardName
        {
            // Individuals show the first name field, then ", " and the second when that is not
            // empty. Example: Name "A", Name2 "B" gives "A, B", and Name2 empty gives "A".
            // Companies show CompanyName.
            get 
            {
                if (this.BusinessObject.IsIndividual)
                {
                    if (string.IsNullOrEmpty(this.BusinessObject.Name2))
                    {
                        return this.BusinessObject.Name;
                    }
                    else 
                    {
                        return this.BusinessObject.Name+", "+this.BusinessObject.Name2;
                    }
                     
                }
                return this.BusinessObject.CompanyName;
            }
        }

        /// <summary>
        ///  when this card is an individual card, Payee name will be name2 name, if name2 is empty, only display name
        ///  otherwise return company name
        /// </summary>
        public string PayeeCardName
        {
            // The reverse order from CardName, with a space instead of a comma. Name "A", Name2
            // "B" gives "B A". GetCardFullAddressByIndex uses this as its first line.
            get
            {
                if(this.BusinessObject.IsIndividual)
                {
                    return string.IsNullOrEmpty(this.BusinessObject.Name2) ? this.BusinessObject.Name : this.BusinessObject.Name2 + " " + this.BusinessObject.Name; 
                }
                return this.BusinessObject.CompanyName;
            }
        }

        /// <summary>
        /// Same rule and result as PayeeCardName.
        /// </summary>
        public string DefaultNameOnBankCard
        {
            get
            {
                if (this.BusinessObject.IsIndividual)
                {
                    return string.IsNullOrEmpty(this.BusinessObject.Name2) ? this.BusinessObject.Name : this.BusinessObject.Name2 + " " + this.BusinessObject.Name;
                }
                return this.BusinessObject.CompanyName;
            }
        }

        
        /// <summary>
        /// Inverts the business flag: visible cards read as not inactive, and setting true hides
        /// the card.
        /// </summary>
        [BusinessEntityPropertyMappingAttribute("IsVisible")]
        public bool IsInactive
        {
            get 
            {
                return !BusinessObject.IsVisible;
            }
            set 
            {
                BusinessObject.IsVisible = !value;
            }
        }

        /// <summary>
        /// The phone number of address slot 1. A card whose address dictionary is empty gives an
        /// empty string and no address is created. Otherwise reading Address1 can add an empty
        /// slot-1 address to the card.
        /// </summary>
        [BusinessEntityPropertyMappingAttribute("Addresses")]
        public string Phone
        {
            get
            {
                if (BusinessObject.Addresses.Count != 0 && Address1 != null)
                {
                    return Address1.Phone01;
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// True once an image wrapper exists, either injected or loaded by uiCardImage. It does not
        /// mean the image data is non-null.
        /// </summary>
        public bool HasLoadedImage 
        { 
            get 
            {
                return _uiCardImage != null;
            } 
        }

        /// <summary>
        /// Prefills the image cache so uiCardImage makes no service call. The wrapper is built from
        /// whatever image object is passed.
        /// </summary>
        public void InjectCardImage(ICardImage image)
        {
            _uiCardImage = BuildUIObject<ICardImage, UICardImage>(image);
        }

        /// <summary>
        /// Loads the stored image on first read. If the card has none, a new image object for this
        /// card id is created. A card with Id 0 gets no load, so the result stays null unless an
        /// image was injected.
        /// </summary>
        public UICardImage uiCardImage
        {
            get
            {
                if (_uiCardImage == null && Id != 0) 
                {
                    var image = CardService.GetCardImage(this.Id);
                    if (image == null)
                    {
                        image = CardService.GetNewCardImage(this.Id);
                    }
                    _uiCardImage = BuildUIObject<ICardImage, UICardImage>(image);
                }
                return _uiCardImage;
            }
        }

        /// <summary>
        /// Gets and sets the card image data
        /// </summary>
        [BusinessEntityPropertyMappingAttribute(typeof(UICardImage), "CardImage")]
        public Image CardImage
        {
            get
            {
                if (uiCardImage != null)
                {
                    return uiCardImage.Image;
                }
                else
                {
                    return null;
                }
            }
            // Reads uiCardImage, so for a card with Id 0 and no injected image the wrapper is null
            // here.
            set
            {
                uiCardImage.Image = value;
            }
        }

        /// <summary>
        /// Gets the payment history for this card, if any
        /// </summary>
        protected UIPaymentHistory PaymentHistory { get; set; }

        /// <summary>
        /// Sets the payment history and the balance together from one record, so CurrentBalance
        /// reads the history's balance instead of looking it up. A null argument changes nothing.
        /// </summary>
        public void InjectPaymentHistory(ICardPaymentHistory paymentHistory)
        {
            if (paymentHistory != null)
            {
                PaymentHistory = this.BuildUIObject<ICardPaymentHistory, UIPaymentHistory>(paymentHistory);
                _currentBalance = new UISummaryAmount(Context, null, null, paymentHistory.CurrentBalanceValue, decimal.Zero);
            }
        }

        /// <summary>
        /// Lazily resolved balance. The lookup cache in Context is tried first, then the lookup
        /// service. A customer or supplier card with a zero balance gives null and nothing is
        /// cached, so every read looks it up again. Other cards with zero, and failed lookups,
        /// cache a zero amount.
        /// </summary>
        public IUIAmount CurrentBalance
        {
            get
            {
                if (_currentBalance == null)
                {
                    ICardLookup cardAmounts;
                    // TryGetLookupObject avoids a service round trip when the context already
                    // holds this card's lookup.
                    if (!Context.TryGetLookupObject(BusinessObject.Id, out cardAmounts))
                        cardAmounts = this.LookupService().GetCardLookupById(BusinessObject.Id);

                    if (cardAmounts != null)
                    {
                        if (this.Type == CardType.Customer || this.Type == CardType.Supplier)
                        {
                            // Null here lets business cards show no balance rather than 0.00.
                            if (cardAmounts.CurrentBalance == decimal.Zero)
                                return null;
                        }
                        _currentBalance = new UISummaryAmount(Context, null, null, cardAmounts.CurrentBalance, decimal.Zero);
                    }
                }

                // When nothing was found, a zero amount is cached, so later reads return it
                // without another lookup.
                return _currentBalance ?? (_currentBalance = new UISummaryAmount(Context, null, null, decimal.Zero, decimal.Zero));
            }
        }

        /// <summary>
        /// Same localised type text as TypeText, but passes a null profile when there is no Context
        /// instead of throwing.
        /// </summary>
        public string StringType
        {
            get
            {
                if (this.Context != null)
                {
                    return BusinessObject.Type.GetLocalisedText(this.Context.ProductProfile);
                }
                else
                {
                    return BusinessObject.Type.GetLocalisedText(null);
                }
            }
        }

        /// <summary>
        /// Raw access to the identifier, without the default-ID substitution that CardID applies to
        /// empty strings.
        /// </summary>
        public string Identifier
        {
            get
            {
                return BusinessObject.Identifier;
            }
            set
            {
                BusinessObject.Identifier = value;
            }
        }

        #region Card Address

        /// <summary>
        /// The card's addresses keyed by slot number 1 to 5. The AddressN properties add missing
        /// slots to it when read.
        /// </summary>
        private IDictionary<int, IAddress> Addresses
        {
            get { return BusinessObject.Addresses; }
        }

        /// <summary>
        /// Zero-based selector for Address: 0 to 4 maps to slots 1 to 5.
        /// </summary>
        public int AddressIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Any index outside 0 to 4, negative included, falls back to slot 1. Example: AddressIndex
        /// 2 returns Address3, which is key 3 in the dictionary.
        /// </summary>
        public UICardAddress Address
        {
            get
            {
                switch (AddressIndex)
                {
                    case 0:
                        return this.Address1;
                    case 1:
                        return this.Address2;
                    case 2:
                        return this.Address3;
                    case 3:
                        return this.Address4;
                    case 4:
                        return this.Address5;
                    default:
                        return this.Address1;
                }
            }
        }

        /// <summary>
        /// A new card service is requested from Context on every read.
        /// </summary>
        private ICardService CardService
        {
            get 
            {
                return Context.CreateService<ICardService>(false); 
            }
        }

        /// <summary>
        /// Adds an address under the given slot number and builds its UI wrapper. Null addresses
        /// and slots already taken are ignored, so an existing address is never replaced.
        /// </summary>
        public void InjectNewAddressBO(int number, IAddress address)
        {
            if (address == null)
            {
                return;
            }
            // Returning here also leaves the cached wrapper for that slot alone.
            if (BusinessObject.Addresses.ContainsKey(number))
            {
                return;
            }
            BusinessObject.Addresses.Add(number, address);
            // Only numbers 1 to 5 get a wrapper. Other numbers are stored in the dictionary, but
            // Address and the AddressN properties cannot reach them.
            switch (number)
            {
                case 1:
                    _cardAddress1 = BuildUIObject<IAddress, UICardAddress>(BusinessObject.Addresses[number]);
                    break;
                case 2:
                    _cardAddress2 = BuildUIObject<IAddress, UICardAddress>(BusinessObject.Addresses[number]);
                    break;
                case 3:
                    _cardAddress3 = BuildUIObject<IAddress, UICardAddress>(BusinessObject.Addresses[number]);
                    break;
                case 4:
                    _cardAddress4 = BuildUIObject<IAddress, UICardAddress>(BusinessObject.Addresses[number]);
                    break;
                case 5:
                    _cardAddress5 = BuildUIObject<IAddress, UICardAddress>(BusinessObject.Addresses[number]);
                    break;
            }
        }
        
        #region Card Address Access Property

        /// <summary>
        /// Wrapper for slot 1. If the card has no slot-1 address, a new empty one is created and
        /// added to the card, so reading this changes the business object. The wrapper is built
        /// once. Address2 to Address5 follow the same pattern for their slots.
        /// </summary>
        private UICardAddress Address1
        {
            get
            {
                if (_cardAddress1 == null)
                {
                    // Creating the address before wrapping means the wrapper and the card share
                    // the same address object, so edits through the wrapper reach the card.
                    if (!BusinessObject.Addresses.ContainsKey(1))
                    {
                        var address = CardService.GetNewAddress();
                        BusinessObject.Addresses.Add(1, address);
                    }
                    // Built once and then kept, so an address put in slot 1 later by other code is
                    // not picked up.
                    _cardAddress1 = BuildUIObject<IAddress, UICardAddress>(BusinessObject.Addresses[1]);
                }
                return _cardAddress1;
            }
        }

        private UICardAddress Address2
        {
            get
            {
                if (_cardAddress2 == null)
                {
                    if (!BusinessObject.Addresses.ContainsKey(2))
                    {
                        var address = CardService.GetNewAddress();
                        BusinessObject.Addresses.Add(2, address);
                    }
                    _cardAddress2 = BuildUIObject<IAddress, UICardAddress>(BusinessObject.Addresses[2]);
                }
                return _cardAddress2;
            }
        }

        private UICardAddress Address3
        {
            get
            {
                if (_cardAddress3 == null)
                {
                    if (!BusinessObject.Addresses.ContainsKey(3))
                    {
                        var address = CardService.GetNewAddress();
                        BusinessObject.Addresses.Add(3, address);
                    }
                    _cardAddress3 = BuildUIObject<IAddress, UICardAddress>(BusinessObject.Addresses[3]);
                }
                return _cardAddress3;
            }
        }


        private UICardAddress Address4
        {
            get
            {
                if (_cardAddress4 == null)
                {
                    if (!BusinessObject.Addresses.ContainsKey(4))
                    {
                        var address = CardService.GetNewAddress();
                        BusinessObject.Addresses.Add(4, address);
                    }
                    _cardAddress4 = BuildUIObject<IAddress, UICardAddress>(BusinessObject.Addresses[4]);
                }
                return _cardAddress4;
            }
        }


        private UICardAddress Address5
        {
            get
            {
                if (_cardAddress5 == null)
                {
                    if (!BusinessObject.Addresses.ContainsKey(5))
                    {
                        var address = CardService.GetNewAddress();
                        BusinessObject.Addresses.Add(5, address);
                    }
                    _cardAddress5 = BuildUIObject<IAddress, UICardAddress>(BusinessObject.Addresses[5]);
                }
                return _cardAddress5;
            }
        } 

        #endregion
      
        /// <summary>
        /// Read-only lookup: it returns null for a missing slot and, unlike the AddressN
        /// properties, never creates one.
        /// </summary>
        public IAddress GetCardAddressByIndex(int addressIndex)
        {
            if (Addresses.ContainsKey(addressIndex))
            {
                return Addresses[addressIndex];
            }

            return null;
        }

        public string GetCardFullAddressByIndex(int addressIndex)
        {
            return GetCardFullAddressByIndex(addressIndex, true);
        }

        /// <summary>
        /// Builds the payee name, then a line break, then the formatted address. Without the name
        /// only the address is produced. A missing slot gives just the name, or an empty string
        /// when the name is excluded.
        /// </summary>
        public string GetCardFullAddressByIndex(int addressIndex,bool includeFullName)
        {
            var address = new System.Text.StringBuilder();
            if(includeFullName)
            {
                address.Append(PayeeCardName);
            }

            // The line break is added only when an address follows, so a name-only result has no
            // trailing newline.
            if (Addresses.ContainsKey(addressIndex))
            {
                if(includeFullName)
                { 
                    address.AppendLine(""); 
                }
                var source = Addresses[addressIndex];
                address.Append(AddressFormatter.ConvertIAddressToString(source));
            }

            return address.ToString();
        }

        #endregion

        /// <summary>
        /// Supplier amounts are reversed in sign and every other card type keeps its sign. Example:
        /// 250 on a supplier card gives -250, and on a customer card stays 250.
        /// </summary>
        public static decimal ApplyInversionRule(ICard CardEntity, decimal amount)
        {

            if (CardEntity.Type == CardType.Supplier)
                return -amount;
            return amount;
        }

        /// <summary>
        /// Only customer and supplier cards count. These are also the two types whose zero balance
        /// shows as null in CurrentBalance.
        /// </summary>
        public bool IsBusinessCard()
        {
            return this.BusinessObject.Type == CardType.Customer || this.BusinessObject.Type == CardType.Supplier;
        }
		
		public UICardActivity GetNewActivity()
        {
            return null;
        }

		
		/// <summary>
        /// Gets a list of the activity summary in the 12-month window for the card.
        /// </summary>
        public IEnumerable<UICardActivityPivot> CardActivityPivot
        {
            // Builds the 12 fiscal months of the current fiscal year as pivots, in order. The
            // first is the month after LastFiscalMonth.
            get
            {
                int currentFY = Context.AccountingProperties.CurrentFiscalYear;
                int fiscalMonth = Context.AccountingProperties.LastFiscalMonth;

                List<UICardActivityPivot> pivots = new List<UICardActivityPivot>();

                // i is the 1-based position in the year, and fiscalMonth the calendar month moved
                // one step before each pivot, wrapping 12 to 1.
                for (int i = 1; i <= 12; i++)
                {
                    // Example: LastFiscalMonth 6 gives months 7 through 12 for positions 1 to 6,
                    // then 1 through 6 for positions 7 to 12. All pivots share currentFY.
                    if (fiscalMonth == 12)
                    {
                        fiscalMonth = 1;
                    }
                    else
                    {
                        ++fiscalMonth;
                    }

                    pivots.Add(new UICardActivityPivot(this,
                                                       currentFY,
                                                       i,
                                                       fiscalMonth));
                }

                return pivots;
            }
        }

        [BusinessEntityPropertyMappingAttribute("Activities")]
        public UICardActivityList CardActivities
        {
            get { return activityList; }
        }

        /// <summary>
        /// Access the card's Tags.
        /// </summary>
        public IList<int> Tags
        {
            get { return this.BusinessObject.Tags;  }
        }

        /// <summary>
        /// Card's assigned currency id. In this version of VALNEVIK Account Right, it applies to customer card and supplier card.
        /// </summary>
        public int? AssignedCurrencyId
        {
            // Null means the card uses the local currency. AssignedCurrency and DisplayAmountType
            // both rely on that meaning.
            get { return this.BusinessObject.AssignedCurrencyId; }
            set { this.BusinessObject.AssignedCurrencyId = value; }
        }
        /// <summary>
        /// Extends the UIRules with the card custom field value rules.
        /// </summary>
        /// <param name="uiRules">The ui rules that need to be extended</param>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            // The base rules come first, and the card's custom field value rules are added after
            // them.
            List<IUIBusinessRuleDescriptor> rules = new List<IUIBusinessRuleDescriptor>();
            rules.AddRange(uiRules);

            // An empty list, used only to get the custom field value rules. It needs the same
            // context and validator that CustomFieldValues attaches.
            UICardCustomFieldValueList uiList = new UICardCustomFieldValueList();
            uiList.SetContext(Context);
            uiList.SetValidator(ValidationService);
            var cardCustomFieldRules = uiList.GetObjectRules();

            // Retargets the rules from the custom field value type onto this card type against the
            // Value property. This is the same name the CustomFieldValueN properties use in their
            // mapping attribute.
            var convertedCardCustomFieldRules = UIRuleConversion.ConvertUIRulesToNewType(typeof(UICardCustomFieldValue),
                                                                                          this.GetType(),
                                                                                          cardCustomFieldRules,
                                                                                          "Value");
            rules.AddRange(convertedCardCustomFieldRules);
                
            return rules;
        }

        /// <summary>
        /// Properties mapped to the image type are resolved to the image wrapper. Reading it can
        /// load or create the card image. All other mappings go to the base class.
        /// </summary>
        public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            if(mapping != null && mapping.MappedType == typeof(UICardImage))
            {
                return uiCardImage;
            }
            return base.GetObjectByMapping(mapping);
        }

        /// <summary>
        /// Fills both custom list value caches. It must run before uiCustomListValue is read on a
        /// card with custom list ids. A null argument throws when the ids are projected.
        /// </summary>
        public void InjectCustomListValues(IEnumerable<ICustomListValue> customListValues)
        {
            _customListValues = customListValues;
            // The ids are materialised into a list so the Contains checks in uiCustomListValue do
            // not enumerate the source again each time.
            _allcustomListValueIds = customListValues.Select(x => x.Id).ToList();
        }
    }
}

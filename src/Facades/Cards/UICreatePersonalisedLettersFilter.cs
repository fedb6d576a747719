/*
 * Holds the filter choices used to pick cards: card type, a specific card, postcode, contact
 * dates, identifier letters and three custom list values. Most setters skip unchanged values and
 * raise a UI property-changed notification. The card type is also written to the session store and
 * read back when a context is set, so the choice carries over between sessions.
 * ClearAdvancedSearchFilterDetails and UpdateFilter change many values under suppressed
 * notifications and then raise a single CardType notification, and Clone copies a filter into a
 * new instance. Validation adds pattern rules for identifiers and postcode, and makes Card
 * required when IsSelectedCard is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.CustomLists;
using VALNEVIK.Huxley.UI.Model.Interfaces;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UICreatePersonalisedLettersFilter : UIObject<IUIPrintEmailFilter>
    {
        private CardSearchType _cardType;
        private string _postcode;
        private DateTime? _lastContactBefore;
        private DateTime? _recontactOnOrBefore;
        private string _identifiers;
        private UICustomListValue _customList1Value;
        private UICustomListValue _customList2Value;
        private UICustomListValue _customList3Value;
        private UICard _card;
        /// <summary>
        /// Whether the filter targets one chosen card; while true, validation reports Card as
        /// required until a card is set.
        /// </summary>
        private bool _isSelectedCard;

        /// <summary>
        /// The CardType is saved from one session to another
        /// </summary>
        public CardSearchType CardType
        {
            get
            {
                return _cardType;
            }

            set
            {
                if (value == _cardType)
                {
                    return;
                }

                _cardType = value;

                // The null checks let the setter run before a context is assigned, in which case
                // the type is kept only in memory.
                if (Context != null && Context.SessionStore != null)
                {
                    Context.SessionStore.SetObject(StoreKeys.PrintEmailCardSearchType, value);
                }

                // Changing the card type drops all three custom list selections.
                _customList1Value = null;
                _customList2Value = null;
                _customList3Value = null;
                InvokeUIPropertyChanged("CardType");
            }
        }

        protected override void OnAfterSetContext()
        {
            // Restores the saved type straight into the field, bypassing the setter, so nothing is
            // written back, no notification fires and the custom list values are left alone;
            // anything stored under the key that is not a CardSearchType is ignored.
            object cardType = Context.SessionStore.GetObject(StoreKeys.PrintEmailCardSearchType);

            if (cardType != null && cardType is CardSearchType)
            {
                _cardType = (CardSearchType)cardType;
            }
        }

        public string Postcode
        {
            get
            {
                return _postcode;
            }

            set
            {
                if (value == _postcode)
                {
                    return;
                }

                _postcode = value;
                InvokeUIPropertyChanged("Postcode");
            }
        }

        public DateTime? LastContactBefore
        {
            get
            {
                return _lastContactBefore;
            }

            set
            {
                if (value == _lastContactBefore)
                {
                    return;
                }

                _lastContactBefore = value;
                InvokeUIPropertyChanged("LastContactBefore");
            }
        }

        public DateTime? RecontactOnOrBefore
        {
            get
            {
                return _recontactOnOrBefore;
            }

            set
            {
                if (value == _recontactOnOrBefore)
                {
                    return;
                }

                _recontactOnOrBefore = value;
                InvokeUIPropertyChanged("RecontactOnOrBefore");
            }
        }

        public string Identifiers
        {
            get
            {
                return _identifiers;
            }

            set
            {
                // The check compares the raw input, so assigning "abc" while "ABC" is stored still
                // normalises the value and raises a notification.
                if (value == _identifiers)
                {
                    return;
                }

                // Stored form is upper case with duplicates removed, sorted by char code; for
                // example "cbaC" becomes "ABC". A null value is stored as an empty string.
                var identifiers = new List<char>();
                // ToUpper follows the current culture's casing rules.
                string value1 = (value ?? string.Empty).ToUpper();

                for (int index = 0; index < value1.Length; index++)
                {
                    char ch = value1[index];
                    if (!identifiers.Contains(ch))
                    {
                        identifiers.Add(ch);
                    }
                }

                // Sorting chars orders them by UTF-16 code, so digits come before letters, as in
                // "B1A" becoming "1AB".
                identifiers.Sort();
                _identifiers = new string(identifiers.ToArray());
                InvokeUIPropertyChanged("Identifiers");
            }
        }

        public UICustomListValue CustomList1Value
        {
            get
            {
                return _customList1Value;
            }

            set
            {
                if (value == _customList1Value)
                {
                    return;
                }

                _customList1Value = value;
                InvokeUIPropertyChanged("CustomList1Value");
            }
        }

        public UICustomListValue CustomList2Value
        {
            get
            {
                return _customList2Value;
            }

            set
            {
                if (value == _customList2Value)
                {
                    return;
                }

                _customList2Value = value;
                InvokeUIPropertyChanged("CustomList2Value");
            }
        }

        public UICustomListValue CustomList3Value
        {
            get
            {
                return _customList3Value;
            }

            set
            {
                if (value == _customList3Value)
                {
                    return;
                }

                _customList3Value = value;
                InvokeUIPropertyChanged("CustomList3Value");
            }
        }

        /// <summary>
        /// Null when no card is chosen.
        /// </summary>
        public int? CardId => Card?.Id;

        public UICard Card
        {
            get
            {
                return _card;
            }

            set
            {
                if (value == _card)
                {
                    return;
                }

                _card = value;
                InvokeUIPropertyChanged("Card");
            }
        }

        public virtual void ClearAdvancedSearchFilterDetails()
        {
            // Notifications are suppressed while the fields reset, so listeners get one CardType
            // notification at the end instead of one per property; CardType itself keeps its
            // value, and Identifiers ends as an empty string.
            SuppressUIPropertyChanged = true;
            Card = null;
            Postcode = string.Empty;
            LastContactBefore = new DateTime?();
            RecontactOnOrBefore = new DateTime?();
            Identifiers = string.Empty;
            CustomList1Value = null;
            CustomList2Value = null;
            CustomList3Value = null;
            // Set through the field rather than the setter.
            _isSelectedCard = false;
            SuppressUIPropertyChanged = false;
            InvokeUIPropertyChanged("CardType");
        }

        /// <summary>
        /// The object initializer runs each public setter in the order written, so CardType goes
        /// first and the custom list values set after it are not cleared by its setter.
        /// </summary>
        public static UICreatePersonalisedLettersFilter Clone(UICreatePersonalisedLettersFilter filter)
        {
            var uiPrintEmailFilter = new UICreatePersonalisedLettersFilter
            {
                CardType = filter.CardType,
                Card = filter.Card,
                Postcode = filter.Postcode,
                LastContactBefore = filter.LastContactBefore,
                RecontactOnOrBefore = filter.RecontactOnOrBefore,
                Identifiers = filter.Identifiers,
                CustomList1Value = filter.CustomList1Value,
                CustomList2Value = filter.CustomList2Value,
                CustomList3Value = filter.CustomList3Value,
                IsSelectedCard = filter.IsSelectedCard
            };
            return uiPrintEmailFilter;
        }

        /// <summary>
        /// A null filter leaves this one unchanged. CardType is set first because its setter clears
        /// the custom list values, which are copied afterwards.
        /// </summary>
        public virtual void UpdateFilter(UICreatePersonalisedLettersFilter filter)
        {
            if (filter == null)
            {
                return;
            }

            SuppressUIPropertyChanged = true;
            // If the type differs, this also writes it to the session store, even while
            // notifications are suppressed.
            CardType = filter.CardType;
            Card = filter.Card;
            Postcode = filter.Postcode;
            LastContactBefore = filter.LastContactBefore;
            RecontactOnOrBefore = filter.RecontactOnOrBefore;
            Identifiers = filter.Identifiers;
            CustomList1Value = filter.CustomList1Value;
            CustomList2Value = filter.CustomList2Value;
            CustomList3Value = filter.CustomList3Value;
            IsSelectedCard = filter.IsSelectedCard;
            SuppressUIPropertyChanged = false;
            // One notification, naming CardType, is raised after all the values have been copied.
            InvokeUIPropertyChanged("CardType");
        }

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            // A null base result is treated as no rules, and ToList makes a new list, so the rules
            // added here do not alter the base sequence.
            var uiBusinessRuleDescriptorList = (base.ExtendUIRules(uiRules) ?? new List<IUIBusinessRuleDescriptor>()).ToList();

            // Identifiers must be upper case, which the setter's normalisation already ensures for
            // assigned values.
            uiBusinessRuleDescriptorList.Add(new UIBusinessRuleDescriptor(GetType(),
                                                                          "Identifiers",
                                                                          "CommonBusinessRules.UpperCaseRequired",
                                                                          "CommonBusinessRules.UpperCaseRequired",
                                                                          new List<RuleParameter>()));
            // Pattern of 0 to 26 ASCII letters, the number of distinct letters from A to Z.
            uiBusinessRuleDescriptorList.Add(new UIBusinessRuleDescriptor(GetType(),
                                                                          "Identifiers",
                                                                          "CommonBusinessRules.RegularExpressionMatch",
                                                                          "CommonBusinessRules.RegularExpressionMatch",
                                                                          new List<RuleParameter>
                                                                          {
                                                                              new RuleParameter
                                                                              {
                                                                                  Name = string.Empty,
                                                                                  Value = @"[a-zA-Z]{0,26}"
                                                                              }
                                                                          }));
            // Postcode pattern of 0 to 11 ASCII letters or digits.
            uiBusinessRuleDescriptorList.Add(new UIBusinessRuleDescriptor(GetType(),
                                                                          "Postcode",
                                                                          "CommonBusinessRules.RegularExpressionMatch",
                                                                          "CommonBusinessRules.RegularExpressionMatch",
                                                                          new List<RuleParameter>
                                                                          {
                                                                              new RuleParameter
                                                                              {
                                                                                  Name = string.Empty,
                                                                                  Value = @"[a-zA-Z0-9]{0,11}"
                                                                              }
                                                                          }));

            return uiBusinessRuleDescriptorList;
        }

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var uiValidationResultList = (base.ExtendUIValidationResults(results, wrappedPropertyName) ?? new List<IUIValidationResult>()).ToList();

            // A Card result is added on every pass: Required only when IsSelectedCard is true and
            // no card is chosen, OK otherwise.
            var validationCode = (Card == null && IsSelectedCard) ? UIValidationCode.Required : UIValidationCode.OK;
            uiValidationResultList.Add(new UIValidationResult(this, "Card", Severity.Error, validationCode));

            return uiValidationResultList;
        }

        public bool IsSelectedCard
        {
            get => _isSelectedCard;

            // Unlike the other setters, this one has no equality check, so every assignment raises
            // a notification.
            set
            {
                _isSelectedCard = value;
                InvokeUIPropertyChanged("IsSelectedCard");
            }
        }
    }
}

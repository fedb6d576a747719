/*
 * Wraps a library server address (name, address and port) for editing in the UI, and raises a
 * property-changed notification only when a value actually changes. Validation adds
 * required-string rules for the name and the address. It also makes per-property checks for a
 * blank name, a name already in the cached server list, a blank address, and a port outside 0 to
 * 65535. GetPropertiesToValidate leaves Name out when it matches the original's name, so an
 * unchanged name is not checked against the cache, where its own entry would match.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Library
{
    public class UINetworkLocation : UIObject<UILibraryServerAddress>
    {
        /// <summary>
        /// These names tie the mapping attributes, change notifications, rule descriptors and
        /// validation results to the same properties, so they must stay in step with the property
        /// names.
        /// </summary>
        private const string NamePropertyName = "Name";
        private const string AddressPropertyName = "Address";
        private const string PortPropertyName = "Port";

        /// <summary>
        /// Inclusive bounds of the TCP/UDP port range.
        /// </summary>
        private const int PortMinValue = 0;
        private const int PortMaxValue = 65535;

        public UINetworkLocation(UILibraryServerAddress busObj)
            : base(busObj)
        {
        }

        [BusinessEntityPropertyMapping(typeof(UILibraryServerAddress), NamePropertyName)]
        public string Name
        {
            get { return BusinessObject.Name; }
            set
            {
                // An equal assignment returns early, so no change notification is raised.
                if (BusinessObject.Name == value)
                {
                    return;
                }

                BusinessObject.Name = value;
                InvokeUIPropertyChanged(NamePropertyName);
            }
        }

        [BusinessEntityPropertyMapping(typeof(UILibraryServerAddress), AddressPropertyName)]
        public string Address
        {
            get { return BusinessObject.Address; }
            set
            {
                if (BusinessObject.Address == value)
                {
                    return;
                }

                BusinessObject.Address = value;
                InvokeUIPropertyChanged(AddressPropertyName);
            }
        }

        [BusinessEntityPropertyMapping(typeof(UILibraryServerAddress), PortPropertyName)]
        public int Port
        {
            get { return BusinessObject.Port; }
            set
            {
                if (BusinessObject.Port == value)
                {
                    return;
                }

                BusinessObject.Port = value;
                InvokeUIPropertyChanged(PortPropertyName);
            }
        }

        public IEnumerable<string> GetPropertiesToValidate(UILibraryServerAddress original)
        {
            // Names are compared with ordinal equality, so a change of case alone counts as a
            // rename and brings Name back into the list.
            if (original != null && string.Equals(original.Name, Name))
            {
                return new[] { AddressPropertyName, PortPropertyName };
            }

            return new[] { NamePropertyName, AddressPropertyName, PortPropertyName };
        }

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            // The base may return null, so its rules are copied only when present.
            var ruleDescriptors = base.ExtendUIRules(uiRules);
            var additions = new List<IUIBusinessRuleDescriptor>();
            if (ruleDescriptors != null)
            {
                additions.AddRange(ruleDescriptors);
            }

            additions.Add(new UIBusinessRuleDescriptor(GetType(), NamePropertyName, "CommonBusinessRules.StringRequired", "CommonBusinessRules.StringRequired", Enumerable.Empty<RuleParameter>()));
            additions.Add(new UIBusinessRuleDescriptor(GetType(), AddressPropertyName, "CommonBusinessRules.StringRequired", "CommonBusinessRules.StringRequired", Enumerable.Empty<RuleParameter>()));

            return additions;
        }

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            // The base results are copied into a new list, so the additions below do not go into
            // the list the caller passed in.
            results = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

            if (NamePropertyName.Equals(wrappedPropertyName))
            {
                if (string.IsNullOrEmpty(Name))
                {
                    results.Add(new UIValidationResult(this, NamePropertyName, Severity.Error, API.Enums.UIValidationCode.LibraryServerNameBlank));
                }
                else
                {
                    // Compares against the cached server list with case-sensitive equality; when
                    // there is no cache, no duplicate is reported.
                    var existingServers = LibraryServerListHelper.GetServersFromCache();

                    if (existingServers != null && existingServers.Any(s => s.Name == Name))
                    {
                        results.Add(new UIValidationResult(this, NamePropertyName, Severity.Error,
                                                           API.Enums.UIValidationCode.LibraryServerNameDuplicate));
                    }
                }
            }

            if (AddressPropertyName.Equals(wrappedPropertyName) && string.IsNullOrEmpty(Address))
            {
                results.Add(new UIValidationResult(this, AddressPropertyName, Severity.Error, API.Enums.UIValidationCode.LibraryServerAddressBlank));
            }
            else if (PortPropertyName.Equals(wrappedPropertyName))
            {
                // Both bounds are allowed: 0 and 65535 pass, while 70000 fails and the bounds are
                // passed as message arguments.
                if (Port < PortMinValue || Port > PortMaxValue)
                {
                    results.Add(new UIValidationResult(this, PortPropertyName, Severity.Error, API.Enums.UIValidationCode.LibraryServerPortInvalid, new object[] { PortMinValue, PortMaxValue }));
                }
            }

            return results;
        }
    }
}

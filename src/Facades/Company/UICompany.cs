/*
 * Presents a company record to the UI by passing most properties straight through to the wrapped
 * ICompany, while the accounting-period values are read-only and come from
 * Context.AccountingProperties. The ABN setter reformats numeric input into spaced digit groups
 * before storing it. The serial number is held on this object, not the entity, and is filled
 * lazily from the company licence on first read. ExtendUIRules adds a pattern rule for
 * SerialNumber to whatever rules the base produces, so the UI checks that value against three
 * space-separated groups of four digits.
 */
using db = VALNEVIK.Huxley.API.Data.Base.DataTransfer;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Extensions;
using VALNEVIK.Huxley.API.Core.Extensions.Date.Financial.Model;
using VALNEVIK.Huxley.API.Core.Extensions.Reflection.Dynamic;
using VALNEVIK.Huxley.API.Core.Extensions.String;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.Domain.Licence;

using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Metadata;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Login;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;

using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Facades.Company
{
    public class UICompany : UIEntity<ICompany>, IUICompanyRecord, IUIContextInjector
    {
        #region Constructor

        public UICompany(ICompany company)
            : base(company)
        {
        }

        #endregion

        #region Constant Fields

        /// <summary>
        /// Property name the added rule targets in ExtendUIRules; it has to stay equal to the
        /// SerialNumber property's name if that property is renamed.
        /// </summary>
        private const string SerialNumberPropertyName = "SerialNumber";

        private const string SerialNumberRegularExpression = @"^(\d{12})$";

        #endregion

        #region Fields

        /// <summary>
        /// Local store for the serial number, not a field of the wrapped entity; while it is null
        /// or empty the getter tries the licence again on each read.
        /// </summary>
        private string _serialNumber;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets The CompanyName.
        /// </summary>
        [BusinessEntityPropertyMapping("CompanyName")]
        public string CompanyName
        {
            // Like the other mapped properties here, reads and writes go straight to
            // BusinessObject with no formatting or checks.
            get { return BusinessObject.CompanyName; }
            set { BusinessObject.CompanyName = value; }
        }

        /// <summary>
        /// Gets or sets The Address.
        /// </summary>
        [BusinessEntityPropertyMapping("Address")]
        public string Address
        {
            get { return BusinessObject.Address; }
            set { BusinessObject.Address = value; }
        }
        /// <summary>
        /// Gets or sets The PhoneNumber.
        /// </summary>
        [BusinessEntityPropertyMapping("PhoneNumber")]
        public string PhoneNumber
        {
            get { return BusinessObject.PhoneNumber; }
            set { BusinessObject.PhoneNumber = value; }
        }
        /// <summary>
        /// Gets or sets The FaxNumber.
        /// </summary>
        [BusinessEntityPropertyMapping("FaxNumber")]
        public string FaxNumber
        {
            get { return BusinessObject.FaxNumber; }
            set { BusinessObject.FaxNumber = value; }
        }
        /// <summary>
        /// Gets or sets The Email.
        /// </summary>
        [BusinessEntityPropertyMapping("Email")]
        public string Email
        {
            get { return BusinessObject.Email; }
            set { BusinessObject.Email = value; }
        }
        
        /// <summary>
        /// Not mapped and read-only because it comes from Context.AccountingProperties rather than
        /// the company entity; reading it needs Context to be set.
        /// </summary>
        public DateTime? ConversionMonth
        {
            get { return Context.AccountingProperties.ConvertDate; }
        }

        /// <summary>
        /// Also read from the context's accounting properties, so it follows the context and not
        /// the wrapped company.
        /// </summary>
        public int AccountingPeriod 
        { 
            get { return Context.AccountingProperties.NumberPeriods; } 
        }

        [BusinessEntityPropertyMapping("ABN")]
        public string ABN
        {
            get
            {
                return BusinessObject.ABN;
            }
            set
            {
                // Input that is empty, not numeric after removing spaces, or of a length other
                // than 8, 9 or 11 digits is stored exactly as given, spaces included.
                var formattedValue = value;
                if (value.Length > 0)
                {
                    var rawValue = 0L;
                    // Spaces are stripped first so that an already grouped value such as 12 345
                    // 678 901 is counted and parsed as its 11 digits.
                    var normalisedValue = value.Replace(" ", string.Empty);
                    
                    if (long.TryParse(normalisedValue, out rawValue))
                    {
                        switch (normalisedValue.Length)
                        {
                            case 8:
                                // Example: 12345678 parses to 12345678 and formats to 12 345 678.
                                formattedValue = rawValue.ToString("## ### ###");
                                break;

                            case 9:
                                formattedValue = rawValue.ToString("### ### ###");
                                break;

                            case 11:
                                // Example: 12345678901 becomes 12 345 678 901; the # placeholders
                                // fill digits from the right, group by group.
                                formattedValue = rawValue.ToString("## ### ### ###");
                                break;
                        }
                    }
                }

                BusinessObject.ABN = formattedValue;
            }
        }

        [BusinessEntityPropertyMapping("ABNBranch")]
        public string ABNBranch
        {
            get { return BusinessObject.ABNBranch; }
            set { BusinessObject.ABNBranch = value; }
        }

        [BusinessEntityPropertyMapping("ACN")]
        public string ACN
        {
            get { return BusinessObject.ACN; }
            set { BusinessObject.ACN = value; }
        }

        [BusinessEntityPropertyMapping("SalesTaxNO")]
        public string SalesTaxNO
        {
            get { return BusinessObject.SalesTaxNO; }
            set { BusinessObject.SalesTaxNO = value; }
        }

        /// <summary>
        /// Gets the financial year of the current accounting period/year.
        /// </summary>
        public int CurrentFinancialYear
        {
            get { return Context.AccountingProperties.CurrentFiscalYear; }
        }

        /// <summary>
        /// Gets the number of the last accounting period of the financial year
        /// </summary>
        public int LastFinancialMonth
        {
            get { return Context.AccountingProperties.LastFiscalMonth; }
        }

        [BusinessEntityPropertyMapping("PayeeNumber")]
        public string PayeeNumber
        {
            get { return BusinessObject.PayeeNumber; }
            set { BusinessObject.PayeeNumber = value; }
        }
        
        public string SerialNumber
        {
            get
            {
                // Loads only while nothing is cached and a context exists; once a value is held,
                // later reads return it without consulting the licence again.
                if (string.IsNullOrEmpty(_serialNumber) && Context != null)
                {
                    var companyLicense = Context.CompanyLicence;
                    // Sample and tutorial files supply no serial number, and neither does a
                    // licence whose serial number is null or empty; in those cases the getter
                    // returns whatever is cached, possibly null.
                    if (!companyLicense.IsSampleFile && !companyLicense.IsTutorialFile
                        && !string.IsNullOrEmpty(((IUILicence)companyLicense).SerialNumber))
                    {
                        // The licence value is formatted by FormatNormalisedSerialNumber before
                        // caching, whereas a value assigned through the setter is cached as
                        // NormaliseSerialNumber returns it, so the two paths can store differently
                        // shaped text.
                        _serialNumber =
                            FormattingUtility.FormatNormalisedSerialNumber(((IUILicence)companyLicense).SerialNumber);
                    }
                }
                return _serialNumber;
            }
            set
            {
                // If normalising yields null or empty, the next read falls back to the licence
                // again.
                var normalisedValue = FormattingUtility.NormaliseSerialNumber(value);
                _serialNumber = normalisedValue;
            }
        }

        #endregion

        #region Overrides

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(
            IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            // The base result may be null, so its rules are copied into a new list, when present,
            // before the serial number rule is appended.
            var normalisedRules = base.ExtendUIRules(uiRules);
            var mutableRules = new List<IUIBusinessRuleDescriptor>();

            if (normalisedRules != null)
            {
                mutableRules.AddRange(normalisedRules);
            }

            // Applies CommonBusinessRules.RegularExpressionMatch to SerialNumber with a pattern of
            // three four-digit groups separated by single spaces; by that pattern 1234 5678 9012
            // fits and 123456789012 does not.
            mutableRules.Add(new UIBusinessRuleDescriptor(GetType(), SerialNumberPropertyName,
                                                          "CommonBusinessRules.RegularExpressionMatch",
                                                          "CommonBusinessRules.RegularExpressionMatch",
                                                          new List<RuleParameter>
                                                              {
                                                                  new RuleParameter
                                                                      {
                                                                          Name = "",
                                                                          Value = @"\d{4}\ \d{4}\ \d{4}"
                                                                      }
                                                              }));

            return mutableRules;
        }

        #endregion
    }
}

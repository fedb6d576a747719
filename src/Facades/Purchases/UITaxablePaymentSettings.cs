/*
 * Wraps a taxable-payment-settings business object for the UI layer. Its contact and ABN
 * properties read and write straight through that object, collapse extra spaces and raise UI
 * property-changed notifications. A lazily built list of rule descriptors declares required,
 * maximum-length, regular-expression and integer-range checks per property, and ExtendUIRules
 * gives that list, plus any rules from the base class, to the framework. ExtendUIValidationResults
 * runs separate coded checks on the current values and records one result per check.
 * InitializeFromCompanyRecord copies company details from Context with notifications suppressed,
 * passing each value through FormatDataUsingRules, which reshapes input to fit the same rule list
 * instead of rejecting it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Presenter;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Interfaces;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Purchases
{
	/// <summary>
	/// Every property reads and writes through BusinessObject, the ITaxablePaymentSettings passed
	/// to the base constructor. The only state of its own is the cached rule list, so two wrappers
	/// over the same business object see each other's edits.
	/// </summary>
	public class UITaxablePaymentSettings : UIObject<ITaxablePaymentSettings>
	{
		/// <summary>
		/// Accepts digits and spaces only, and also the empty string. It is shared by the Phone and
		/// Fax rule descriptors and by the coded Phone and Fax checks, so changing it changes both
		/// the declared rules and the validation results.
		/// </summary>
		private const string PhoneFaxRegexString = "^[0-9 ]*$";
		/// <summary>
		/// Stays null until the UiRules getter first runs, then holds the one list that later calls
		/// return and extend.
		/// </summary>
		private List<IUIBusinessRuleDescriptor> uiRules;

		public UITaxablePaymentSettings( ITaxablePaymentSettings taxablePaymentSettings )
			: base( taxablePaymentSettings )
		{
		}

		/// <summary>
		/// Read-only, with no rule descriptors. ExtendUIValidationResults returns only the base
		/// results when asked about this property.
		/// </summary>
		public int FinancialYear
		{
			get { return BusinessObject.FinancialYear; }
		}

		[BusinessEntityPropertyMapping( "CompanyName" )]
		public string CompanyName
		{
			get { return BusinessObject.CompanyName; }
			set
			{
				// The comparison uses the raw value before extra spaces are removed. So "A  B"
				// against a stored "A B" still writes and notifies, but an identical value is
				// skipped. The other setters always write and notify.
				if ( BusinessObject.CompanyName != value )
				{
					BusinessObject.CompanyName = StringUtility.RemoveExtraSpaces( value );
					InvokeUIPropertyChanged( "CompanyName" );
				}
			}
		}

		[BusinessEntityPropertyMapping( "TradingName" )]
		public string TradingName
		{
			get { return BusinessObject.TradingName; }
			set
			{
				// Unlike CompanyName, this setter and the ones after it write and raise the
				// notification even when the value is unchanged.
				BusinessObject.TradingName = StringUtility.RemoveExtraSpaces( value );
				InvokeUIPropertyChanged( "TradingName" );
			}
		}

		[BusinessEntityPropertyMapping( "StreetAddress1" )]
		public string StreetAddress1
		{
			get { return BusinessObject.StreetAddress1; }
			set
			{
				BusinessObject.StreetAddress1 = StringUtility.RemoveExtraSpaces( value );
				InvokeUIPropertyChanged( "StreetAddress1" );
			}
		}

		[BusinessEntityPropertyMapping( "StreetAddress2" )]
		public string StreetAddress2
		{
			get { return BusinessObject.StreetAddress2; }
			set
			{
				BusinessObject.StreetAddress2 = StringUtility.RemoveExtraSpaces( value );
				InvokeUIPropertyChanged( "StreetAddress2" );
			}
		}

		[BusinessEntityPropertyMapping( "City" )]
		public string City
		{
			get { return BusinessObject.City; }
			set
			{
				BusinessObject.City = StringUtility.RemoveExtraSpaces( value );
				InvokeUIPropertyChanged( "City" );
			}
		}

		[BusinessEntityPropertyMapping( "State" )]
		public string State
		{
			get { return BusinessObject.State; }
			set
			{
				// The flag is taken from the stored value before the write. A change from "OTH" to
				// anything else clears Country and Postcode, and setting "OTH" forces Postcode.
				// Example: stored "OTH", new "QLD" gives a flag of true, so Country and Postcode
				// become empty. Stored "OTH", new "OTH" gives a flag of false, so Postcode is
				// reset again.
				var prevOverseasState = BusinessObject.State == "OTH" && value != "OTH";
				BusinessObject.State = StringUtility.RemoveExtraSpaces( value );
				InvokeUIPropertyChanged( "State" );
				// Country and Postcode are cleared through their own setters, so each also raises
				// its own property-changed notification after the one for State.
				if (prevOverseasState)
				{
					Country = string.Empty;
					Postcode = string.Empty;
				}
				else
				{
					// The test uses the raw value as passed in, not the space-collapsed value that
					// was stored.
					if (value == "OTH")
					{
						// This four-digit value passes both the ^\d{4}$ rule and the length-4
						// check in ExtendUIValidationResults.
						Postcode = "9999";
					}
				}
			}
		}

		[BusinessEntityPropertyMapping( "Postcode" )]
		public string Postcode
		{
			get { return BusinessObject.Postcode; }
			set
			{
				BusinessObject.Postcode = StringUtility.RemoveExtraSpaces( value );
				InvokeUIPropertyChanged( "Postcode" );
			}
		}

		[BusinessEntityPropertyMapping( "Country" )]
		public string Country
		{
			get { return BusinessObject.Country; }
			set
			{
				BusinessObject.Country = StringUtility.RemoveExtraSpaces( value );
				InvokeUIPropertyChanged( "Country" );
			}
		}

		[BusinessEntityPropertyMapping( "Name" )]
		public string Name
		{
			get { return BusinessObject.Name; }
			set
			{
				BusinessObject.Name = StringUtility.RemoveExtraSpaces( value );
				InvokeUIPropertyChanged( "Name" );
			}
		}

		[BusinessEntityPropertyMapping( "Phone" )]
		public string Phone
		{
			get { return BusinessObject.Phone; }
			set
			{
				BusinessObject.Phone = StringUtility.RemoveExtraSpaces( value );
				InvokeUIPropertyChanged( "Phone" );
			}
		}

		[BusinessEntityPropertyMapping( "Fax" )]
		public string Fax
		{
			get { return BusinessObject.Fax; }
			set
			{
				BusinessObject.Fax = StringUtility.RemoveExtraSpaces( value );
				InvokeUIPropertyChanged( "Fax" );
			}
		}

		[BusinessEntityPropertyMapping( "Email" )]
		public string Email
		{
			get { return BusinessObject.Email; }
			set
			{
				BusinessObject.Email = StringUtility.RemoveExtraSpaces( value );
				InvokeUIPropertyChanged( "Email" );
			}
		}

		[BusinessEntityPropertyMapping( "AbnOrWpn" )]
		public string AbnOrWpn
		{
			get { return BusinessObject.AbnOrWpn; }
			set
			{
				BusinessObject.AbnOrWpn = StringUtility.RemoveExtraSpaces( value );
				InvokeUIPropertyChanged( "AbnOrWpn" );
			}
		}

		[BusinessEntityPropertyMapping( "AbnBranch" )]
		public string AbnBranch
		{
			get
			{
				// The branch is stored as an int, and 0 means unset, so it is shown as empty.
				// Other values are left-padded to three digits: 5 shows as "005" and 42 as "042".
				// PadLeft never truncates, so 1234 stays "1234".
				if(BusinessObject.AbnBranch == 0)
				{
					return "";
				}
				return BusinessObject.AbnBranch.ToString().PadLeft( 3, '0' );
			}
			set
			{
				int val;
				// Empty or non-numeric text fails TryParse and stores 0, which reads back as "".
				// For example, "7" stores 7 and reads back as "007", while "x" reads back as "".
				var success = int.TryParse( value, out val );
				BusinessObject.AbnBranch = success ? val : 0;
				InvokeUIPropertyChanged( "AbnBranch" );
			}
		}

		/// <summary>
		/// Appends whatever the base class returns to the cached list, then returns that same List
		/// instance. When the base returns null, only this class's rules are returned.
		/// </summary>
		protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules( IEnumerable<IUIBusinessRuleDescriptor> uiRules )
		{
			var ruleDecorator = base.ExtendUIRules( uiRules );

			if(ruleDecorator != null)
			{
				// The reference to the original enumerable will be lost here. Which doesn't appear to be a problem
				uiRules = null;
				// Reading UiRules here builds the list first if needed, so the base rules always
				// follow the local ones.
				UiRules.AddRange(ruleDecorator);
			}
			return UiRules;
		}

		/// <summary>
		/// Descriptors are matched to properties by name. FormatDataUsingRules reads this list as
		/// well as the framework, so a rule added here also changes how company data is trimmed or
		/// blanked on import.
		/// </summary>
		private List<IUIBusinessRuleDescriptor> UiRules
		{
			get
			{
				// The list is built once per instance, on first read by ExtendUIRules or
				// FormatDataUsingRules.
				if(uiRules == null)
				{
					// Each descriptor names this runtime type, a property, the rule name and its
					// parameters. StringRequired takes an empty RuleParameter, and StringMaxLength
					// takes Length. RegularExpressionMatch carries its pattern in Value. Those
					// with Type "ValidChars" describe allowed characters, so formatting strips
					// other characters. The others (Postcode, Email, AbnOrWpn, AbnBranch) are
					// whole-value patterns, so formatting blanks a value that does not match. Each
					// property has at most one RegularExpressionMatch entry, and
					// FormatDataUsingRules uses only the first.
					uiRules = new List<IUIBusinessRuleDescriptor>
					{
						new UIBusinessRuleDescriptor( GetType(), "CompanyName", "CommonBusinessRules.StringRequired", "CommonBusinessRules.StringRequired",
							// ReSharper disable RedundantExplicitArrayCreation
							new List<RuleParameter> { new RuleParameter()} ),
						// ReSharper restore RedundantExplicitArrayCreation
						new UIBusinessRuleDescriptor( GetType(), "StreetAddress1", "CommonBusinessRules.StringRequired", "CommonBusinessRules.StringRequired",
							// ReSharper disable RedundantExplicitArrayCreation
							new List<RuleParameter> { new RuleParameter()} ),
						// ReSharper restore RedundantExplicitArrayCreation
						new UIBusinessRuleDescriptor( GetType(), "City", "CommonBusinessRules.StringRequired", "CommonBusinessRules.StringRequired",
							// ReSharper disable RedundantExplicitArrayCreation
							new List<RuleParameter> { new RuleParameter()} ),
						// ReSharper restore RedundantExplicitArrayCreation
						new UIBusinessRuleDescriptor( GetType(), "State", "CommonBusinessRules.StringRequired", "CommonBusinessRules.StringRequired",
							// ReSharper disable RedundantExplicitArrayCreation
							new List<RuleParameter>{new RuleParameter()}),
						// ReSharper restore RedundantExplicitArrayCreation
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"State",
							"CommonBusinessRules.RegularExpressionMatch",
							"CommonBusinessRules.RegularExpressionMatch",
							// ReSharper disable RedundantExplicitArrayCreation
							new List<RuleParameter>{new RuleParameter{Name = string.Empty, Value = "^([A-Z]*)$", Type = "ValidChars"}}
							// ReSharper restore RedundantExplicitArrayCreation
							),
						new UIBusinessRuleDescriptor( GetType(), "Postcode", "CommonBusinessRules.StringRequired", "CommonBusinessRules.StringRequired",
							// ReSharper disable RedundantExplicitArrayCreation
							new List<RuleParameter>{new RuleParameter()}),
						// ReSharper restore RedundantExplicitArrayCreation
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"Postcode",
							"CommonBusinessRules.RegularExpressionMatch",
							"CommonBusinessRules.RegularExpressionMatch",
							// ReSharper disable RedundantExplicitArrayCreation
							new List<RuleParameter>{new RuleParameter{Name = string.Empty, Value = @"^\d{4}$"}}
							// ReSharper restore RedundantExplicitArrayCreation
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"CompanyName",
							"CommonBusinessRules.StringMaxLength",
							"CommonBusinessRules.StringMaxLength",
							new List<RuleParameter>{new RuleParameter{Name = "Length", Value = "200"}}
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"TradingName",
							"CommonBusinessRules.StringMaxLength",
							"CommonBusinessRules.StringMaxLength",
							new List<RuleParameter>{new RuleParameter{Name = "Length", Value = "200"}}
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"StreetAddress1",
							"CommonBusinessRules.StringMaxLength",
							"CommonBusinessRules.StringMaxLength",
							new List<RuleParameter>{new RuleParameter{Name = "Length", Value = "38"}}
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"StreetAddress2",
							"CommonBusinessRules.StringMaxLength",
							"CommonBusinessRules.StringMaxLength",
							new List<RuleParameter>{new RuleParameter{Name = "Length", Value = "38"}}
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"City",
							"CommonBusinessRules.StringMaxLength",
							"CommonBusinessRules.StringMaxLength",
							new List<RuleParameter>{new RuleParameter{Name = "Length", Value = "27"}}
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"State",
							"CommonBusinessRules.StringMaxLength",
							"CommonBusinessRules.StringMaxLength",
							new List<RuleParameter>{new RuleParameter{Name = "Length", Value = "3"}}
							),

                        new UIBusinessRuleDescriptor(GetType(), "Country", "CommonBusinessRules.StringRequired", "CommonBusinessRules.StringRequired",
                        // ReSharper disable RedundantExplicitArrayCreation
                            new List<RuleParameter> { new RuleParameter() }),
                        // ReSharper restore RedundantExplicitArrayCreation

						new UIBusinessRuleDescriptor
							(
							GetType(),
							"Country",
							"CommonBusinessRules.StringMaxLength",
							"CommonBusinessRules.StringMaxLength",
							new List<RuleParameter>{new RuleParameter{Name = "Length", Value = "20"}}
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"State",
							"CommonBusinessRules.UpperCaseRequired",
							"CommonBusinessRules.UpperCaseRequired",
							new List<RuleParameter>()
							),

						new UIBusinessRuleDescriptor
							(
							GetType(),
							"CompanyName",
							"CommonBusinessRules.RegularExpressionMatch",
							"CommonBusinessRules.RegularExpressionMatch",
							// ReSharper disable RedundantExplicitArrayCreation
							new List<RuleParameter>{new RuleParameter{Name = string.Empty, Value = "^([\\.A-Za-z0-9()\\ \\x26\\/\\'\"\\-\\@\\#\\x3C\\x3E]*)$", Type = "ValidChars"}}
							// ReSharper restore RedundantExplicitArrayCreation
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"TradingName",
							"CommonBusinessRules.RegularExpressionMatch",
							"CommonBusinessRules.RegularExpressionMatch",
							// ReSharper disable RedundantExplicitArrayCreation
							new List<RuleParameter>{new RuleParameter{Name = string.Empty, Value = "^([\\.A-Za-z0-9()\\ \\x26\\/\\'\"\\-\\@\\#\\x3C\\x3E]*)$", Type = "ValidChars"}}
							// ReSharper restore RedundantExplicitArrayCreation
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"StreetAddress1",
							"CommonBusinessRules.RegularExpressionMatch",
							"CommonBusinessRules.RegularExpressionMatch",
							// ReSharper disable RedundantExplicitArrayCreation
							new List<RuleParameter>{new RuleParameter{Name = string.Empty, Value = "^([A-Za-z0-9()\\ \\x26\\/\\'\"\\-\\#]*)$", Type = "ValidChars"}}
							// ReSharper restore RedundantExplicitArrayCreation
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"StreetAddress2",
							"CommonBusinessRules.RegularExpressionMatch",
							"CommonBusinessRules.RegularExpressionMatch",
							// ReSharper disable RedundantExplicitArrayCreation
							new List<RuleParameter>{new RuleParameter{Name = string.Empty, Value = "^([A-Za-z0-9()\\ \\x26\\/\\'\"\\-\\#]*)$", Type = "ValidChars"}}
							// ReSharper restore RedundantExplicitArrayCreation
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"City",
							"CommonBusinessRules.RegularExpressionMatch",
							"CommonBusinessRules.RegularExpressionMatch",
							// ReSharper disable RedundantExplicitArrayCreation
							new List<RuleParameter>{new RuleParameter{Name = string.Empty, Value = "^([A-Za-z0-9()\\ \\x26\\/\\'\"\\-\\#]*)$", Type = "ValidChars"}}
							// ReSharper restore RedundantExplicitArrayCreation
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"Country",
							"CommonBusinessRules.RegularExpressionMatch",
							"CommonBusinessRules.RegularExpressionMatch",
							// ReSharper disable RedundantExplicitArrayCreation
							new List<RuleParameter>{new RuleParameter{Name = string.Empty, Value = "^([A-Za-z0-9()\\ \\x26\\/\\'\"\\x2E\\-]*)$", Type = "ValidChars"}}
							// ReSharper restore RedundantExplicitArrayCreation
							),

                        new UIBusinessRuleDescriptor(GetType(), "Name", "CommonBusinessRules.StringRequired", "CommonBusinessRules.StringRequired",
                        // ReSharper disable RedundantExplicitArrayCreation
                            new List<RuleParameter> { new RuleParameter() }),
                        // ReSharper restore RedundantExplicitArrayCreation
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"Name",
							"CommonBusinessRules.StringMaxLength",
							"CommonBusinessRules.StringMaxLength",
							new List<RuleParameter>{new RuleParameter{Name = "Length", Value = "38"}}
							),

                        new UIBusinessRuleDescriptor(GetType(), "Phone", "CommonBusinessRules.StringRequired", "CommonBusinessRules.StringRequired",
                        // ReSharper disable RedundantExplicitArrayCreation
                            new List<RuleParameter> { new RuleParameter() }),
                        // ReSharper restore RedundantExplicitArrayCreation
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"Phone",
							"CommonBusinessRules.StringMaxLength",
							"CommonBusinessRules.StringMaxLength",
							new List<RuleParameter>{new RuleParameter{Name = "Length", Value = "15"}}
							),

						new UIBusinessRuleDescriptor
							(
							GetType(),
							"Email",
							"CommonBusinessRules.RegularExpressionMatch",
							"CommonBusinessRules.RegularExpressionMatch",
							// ReSharper disable RedundantExplicitArrayCreation
							new List<RuleParameter>{new RuleParameter{Name = string.Empty, Value = "^([a-zA-Z0-9_\\-\\.]+)@(([0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([a-zA-Z0-9\\-]+\\.)+))([a-zA-Z]{2,63}|[0-9]{1,3})$"}}
							// ReSharper restore RedundantExplicitArrayCreation
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"Email",
							"CommonBusinessRules.StringMaxLength",
							"CommonBusinessRules.StringMaxLength",
							new List<RuleParameter>{new RuleParameter{Name = "Length", Value = "76"}}
							),

                        new UIBusinessRuleDescriptor(GetType(), "AbnOrWpn", "CommonBusinessRules.StringRequired", "CommonBusinessRules.StringRequired",
                        // ReSharper disable RedundantExplicitArrayCreation
                            new List<RuleParameter> { new RuleParameter() }),
                        // ReSharper restore RedundantExplicitArrayCreation
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"AbnOrWpn",
							"CommonBusinessRules.StringMaxLength",
							"CommonBusinessRules.StringMaxLength",
							new List<RuleParameter>{new RuleParameter{Name = "Length", Value = "14"}}
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"AbnOrWpn",
							"CommonBusinessRules.RegularExpressionMatch",
							"CommonBusinessRules.RegularExpressionMatch",
							// ReSharper disable RedundantExplicitArrayCreation
							new List<RuleParameter>{new RuleParameter{Name = string.Empty, Value = @"^((\d{2}\ \d{3}\ \d{3}\ \d{3})||(\d{3}\ \d{3}\ \d{3})||(\d{2}\ \d{3}\ \d{3}))$"}}
							// ReSharper restore RedundantExplicitArrayCreation
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"AbnOrWpn",
							"PaymentSummaryCompanyContactDetailsValidation.ValidationAbn",
							"PaymentSummaryCompanyContactDetailsValidation.ValidationAbn",
							// ReSharper disable RedundantExplicitArrayCreation
							new List<RuleParameter>{new RuleParameter()}
							// ReSharper restore RedundantExplicitArrayCreation
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"AbnBranch",
							"CommonBusinessRules.IntegerMinValue",
							"CommonBusinessRules.IntegerMinValue",
							new List<RuleParameter>{new RuleParameter{Name = string.Empty, Value = "0"}}
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"AbnBranch",
							"CommonBusinessRules.IntegerMaxValue",
							"CommonBusinessRules.IntegerMaxValue",
							new List<RuleParameter>{new RuleParameter{Name = string.Empty, Value = "999"}}
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"AbnBranch",
							"CommonBusinessRules.RegularExpressionMatch",
							"CommonBusinessRules.RegularExpressionMatch",
							// ReSharper disable RedundantExplicitArrayCreation
							new List<RuleParameter>{new RuleParameter{Name = string.Empty, Value = @"^(\d{3})$"}}
							// ReSharper restore RedundantExplicitArrayCreation
							),

						new UIBusinessRuleDescriptor
							(
							GetType(),
							"Phone",
							"CommonBusinessRules.RegularExpressionMatch",
							"CommonBusinessRules.RegularExpressionMatch",
							// ReSharper disable RedundantExplicitArrayCreation
							new List<RuleParameter>{new RuleParameter{Name = string.Empty, Value = PhoneFaxRegexString, Type = "ValidChars"}}
							// ReSharper restore RedundantExplicitArrayCreation
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"Fax",
							"CommonBusinessRules.StringMaxLength",
							"CommonBusinessRules.StringMaxLength",
							new List<RuleParameter>{new RuleParameter{Name = "Length", Value = "15"}}
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"Fax",
							"CommonBusinessRules.RegularExpressionMatch",
							"CommonBusinessRules.RegularExpressionMatch",
							// ReSharper disable RedundantExplicitArrayCreation
							new List<RuleParameter>{new RuleParameter{Name = string.Empty, Value = PhoneFaxRegexString, Type = "ValidChars"}}
							// ReSharper restore RedundantExplicitArrayCreation
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"Name",
							"CommonBusinessRules.RegularExpressionMatch",
							"CommonBusinessRules.RegularExpressionMatch",
							// ReSharper disable RedundantExplicitArrayCreation
							new List<RuleParameter>{new RuleParameter{Name = string.Empty, Value = "^([\\.A-Za-z0-9()\\ \\x26\\/\\'\"\\-]*)$", Type = "ValidChars"}}
							// ReSharper restore RedundantExplicitArrayCreation
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"AuthorizedSignatory",
							"CommonBusinessRules.StringMaxLength",
							"CommonBusinessRules.StringMaxLength",
							new List<RuleParameter>{new RuleParameter{Name = "Length", Value = "38"}}
							),
						new UIBusinessRuleDescriptor
							(
							GetType(),
							"AuthorizedSignatory",
							"CommonBusinessRules.RegularExpressionMatch",
							"CommonBusinessRules.RegularExpressionMatch",
							// ReSharper disable RedundantExplicitArrayCreation
							new List<RuleParameter>{new RuleParameter{Name = string.Empty, Value = "^([\\.A-Za-z0-9()\\ \\x26\\/\\'\"\\-\\@\\#\\x3C\\x3E]*)$", Type = "ValidChars"}}
							// ReSharper restore RedundantExplicitArrayCreation
							),
					};
				}

				return uiRules;
			}
		}

		/// <summary>
		/// Copies the base results into a new list before appending. Every property below is
		/// checked on each call whatever wrappedPropertyName is, except that FinancialYear returns
		/// early. Each check adds exactly one Error-severity entry, either its failure code or
		/// Success, so one property can collect several entries. For example, an empty Postcode
		/// yields ValueRequired, the range-code failure and a PostCodeAllowed entry.
		/// </summary>
		protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults( List<IUIValidationResult> results,
			string wrappedPropertyName )
		{
			var innerResults = new List<IUIValidationResult>( base.ExtendUIValidationResults( results, wrappedPropertyName ) );

			if(wrappedPropertyName == "FinancialYear")
			{
				return innerResults;
			}

			// IsNullOrWhiteSpace counts a value of only spaces as missing, so "   " fails here
			// even though it is non-empty.
			if(string.IsNullOrWhiteSpace( CompanyName ))
			{
				innerResults.Add(
					new UIValidationResult(
						this,
						"CompanyName",
						Severity.Error,
						UIValidationCode.ValueRequired,
						null,
						UIViewType.All ) );
			}
			else
			{
				innerResults.Add( new UIValidationResult( this, "CompanyName", Severity.Error, UIValidationCode.Success, null, UIViewType.All ) );
			}

			if(string.IsNullOrWhiteSpace( StreetAddress1 ))
			{
				innerResults.Add(
					new UIValidationResult(
						this,
						"StreetAddress1",
						Severity.Error,
						UIValidationCode.ValueRequired,
						null,
						UIViewType.All ) );
			}
			else
			{
				innerResults.Add( new UIValidationResult( this, "StreetAddress1", Severity.Error, UIValidationCode.Success, null, UIViewType.All ) );
			}

			if(string.IsNullOrWhiteSpace( City ))
			{
				innerResults.Add(
					new UIValidationResult(
						this,
						"City",
						Severity.Error,
						UIValidationCode.ValueRequired,
						null,
						UIViewType.All ) );
			}
			else
			{
				innerResults.Add( new UIValidationResult( this, "City", Severity.Error, UIValidationCode.Success, null, UIViewType.All ) );
			}

			if(string.IsNullOrWhiteSpace( State ))
			{
				innerResults.Add(
					new UIValidationResult(
						this,
						"State",
						Severity.Error,
						UIValidationCode.ValueRequired,
						null,
						UIViewType.All ) );
			}
			else
			{
				innerResults.Add( new UIValidationResult( this, "State", Severity.Error, UIValidationCode.Success, null, UIViewType.All ) );
			}

			if(string.IsNullOrWhiteSpace( Postcode ))
			{
				innerResults.Add(
					new UIValidationResult(
						this,
						"Postcode",
						Severity.Error,
						UIValidationCode.ValueRequired,
						null,
						UIViewType.All ) );
			}
			else
			{
				innerResults.Add( new UIValidationResult( this, "Postcode", Severity.Error, UIValidationCode.Success, null, UIViewType.All ) );
			}

			// Counts characters, not digits. "2000" passes, while "200", "20000" and null fail. An
			// empty Postcode fails both this check and the required check above.
			if(Postcode == null || (Postcode != null && Postcode.Length != 4))
			{
				innerResults.Add(
					new UIValidationResult(
						this,
						"Postcode",
						Severity.Error,
						UIValidationCode.PointerPayeePostcodeRangetNotValid,
						null,
						UIViewType.All ) );
			}
			else
			{
				innerResults.Add( new UIValidationResult( this, "Postcode", Severity.Error, UIValidationCode.Success, null, UIViewType.All ) );
			}

			if(string.IsNullOrWhiteSpace( Name ))
			{
				innerResults.Add(
					new UIValidationResult(
						this,
						"Name",
						Severity.Error,
						UIValidationCode.ValueRequired,
						null,
						UIViewType.All ) );
			}
			else
			{
				innerResults.Add( new UIValidationResult( this, "Name", Severity.Error, UIValidationCode.Success, null, UIViewType.All ) );
			}

			// A null or empty State gets StateNotValid here as well as ValueRequired above.
			// Otherwise PayrollUtility.StateIsValid decides.
			if(string.IsNullOrEmpty( State ) || PayrollUtility.StateIsValid( State ) == false)
			{
				innerResults.Add(
					new UIValidationResult(
						this,
						"State",
						Severity.Error,
						UIValidationCode.StateNotValid,
						null,
						UIViewType.All ) );
			}
			else
			{
				innerResults.Add( new UIValidationResult( this, "State", Severity.Error, UIValidationCode.Success, null, UIViewType.All ) );
			}

			// State and Postcode are passed as a pair, and the outcome is recorded against
			// Postcode. Re-validating after a State change can therefore alter the Postcode result
			// without any change to Postcode.
			if(PayrollUtility.PostCodeAllowed( State, Postcode ) == false)
			{
				innerResults.Add(
					new UIValidationResult(
						this,
						"Postcode",
						Severity.Error,
						UIValidationCode.PointerPayeePostcodeNotValid,
						null,
						UIViewType.All ) );
			}
			else
			{
				innerResults.Add( new UIValidationResult( this, "Postcode", Severity.Error, UIValidationCode.Success, null, UIViewType.All ) );
			}

			// Country has no unconditional required check in this method. Whether it is required
			// is decided by CountryRequired from State and Country, and a true result records
			// ValueRequired against Country.
			if(PayrollUtility.CountryRequired( State, Country ))
			{
				innerResults.Add(
					new UIValidationResult(
						this,
						"Country",
						Severity.Error,
						UIValidationCode.ValueRequired,
						null,
						UIViewType.All ) );
			}
			else
			{
				innerResults.Add( new UIValidationResult( this, "Country", Severity.Error, UIValidationCode.Success, null, UIViewType.All ) );
			}

			// This is a separate result from CountryRequired, so Country can carry both failures
			// at once.
			if(PayrollUtility.CountryIsNotValid( State, Country ))
			{
				innerResults.Add(
					new UIValidationResult(
						this,
						"Country",
						Severity.Error,
						UIValidationCode.PointerPayeeCountryNotValid,
						null,
						UIViewType.All ) );
			}
			else
			{
				innerResults.Add( new UIValidationResult( this, "Country", Severity.Error, UIValidationCode.Success, null, UIViewType.All ) );
			}

			if(string.IsNullOrWhiteSpace( Phone ))
			{
				innerResults.Add(
					new UIValidationResult(
						this,
						"Phone",
						Severity.Error,
						UIValidationCode.ValueRequired,
						null,
						UIViewType.All ) );
			}
			else
			{
				innerResults.Add( new UIValidationResult( this, "Phone", Severity.Error, UIValidationCode.Success, null, UIViewType.All ) );
			}

			// Runs even when Phone is empty, so any empty-value handling is up to IsValidStd. The
			// required check above records its own failure.
			if(PayrollUtility.IsValidStd( Phone ) == false)
			{
				innerResults.Add(
					new UIValidationResult(
						this,
						"Phone",
						Severity.Error,
						UIValidationCode.FringeBenefitsPhoneNoStdError,
						null,
						UIViewType.All ) );
			}
			else
			{
				innerResults.Add( new UIValidationResult( this, "Phone", Severity.Error, UIValidationCode.Success, null, UIViewType.All ) );
			}

			// check phone number less than 10 digit or have non-numeric .
			if(string.IsNullOrEmpty( Phone ) == false && (Phone.Replace( " ", "" ).Length < 10 || (Regex.IsMatch( Phone, PhoneFaxRegexString ) == false)))
			{
				// Spaces are ignored when counting, so "02 1234 567" has nine characters and
				// fails, while "02 1234 5678" passes. A letter or dash fails through the
				// digits-and-spaces pattern. An empty Phone skips this check and records Success.
				innerResults.Add(
					new UIValidationResult(
						this,
						"Phone",
						Severity.Error,
						UIValidationCode.FringeBenefitsPhoneNoFormatError,
						null,
						UIViewType.All ) );
			}
			else
			{
				innerResults.Add( new UIValidationResult( this, "Phone", Severity.Error, UIValidationCode.Success, null, UIViewType.All ) );
			}

			// Fax has no required check. The STD check still runs, and the format check below
			// skips an empty value.
			if(PayrollUtility.IsValidStd( Fax ) == false)
			{
				innerResults.Add(
					new UIValidationResult(
						this,
						"Fax",
						Severity.Error,
						UIValidationCode.FringeBenefitsPhoneNoStdError,
						null,
						UIViewType.All ) );
			}
			else
			{
				innerResults.Add( new UIValidationResult( this, "Fax", Severity.Error, UIValidationCode.Success, null, UIViewType.All ) );
			}

			// check Fax number less than 10 digit or have non-numeric .
			if(string.IsNullOrEmpty( Fax ) == false && (Fax.Replace( " ", "" ).Length < 10 || (Regex.IsMatch( Fax, PhoneFaxRegexString ) == false)))
			{
				// Same rule as Phone, with its own failure code. For example, "1234-5678" fails
				// both the length and character tests, and an empty Fax records Success.
				innerResults.Add(
					new UIValidationResult(
						this,
						"Fax",
						Severity.Error,
						UIValidationCode.FringeBenefitsFaxNoFormatError,
						null,
						UIViewType.All ) );
			}
			else
			{
				innerResults.Add( new UIValidationResult( this, "Fax", Severity.Error, UIValidationCode.Success, null, UIViewType.All ) );
			}

			if(string.IsNullOrEmpty( Email ) == false && (Regex.IsMatch( Email, "^([a-zA-Z0-9_\\-\\.]+)@(([0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([a-zA-Z0-9\\-]+\\.)+))([a-zA-Z]{2,63}|[0-9]{1,3})$" ) == false))
			{
				innerResults.Add(
					new UIValidationResult(
						this,
						"Email",
						Severity.Error,
						UIValidationCode.PointerEmailAddressNotValid,
						null,
						UIViewType.All ) );
			}
			else
			{
				innerResults.Add( new UIValidationResult( this, "Email", Severity.Error, UIValidationCode.Success, null, UIViewType.All ) );
			}

			if(string.IsNullOrWhiteSpace( AbnOrWpn ))
			{
				innerResults.Add(
					new UIValidationResult(
						this,
						"AbnOrWpn",
						Severity.Error,
						UIValidationCode.ValueRequired,
						null,
						UIViewType.All ) );
			}
			else
			{
				innerResults.Add( new UIValidationResult( this, "AbnOrWpn", Severity.Error, UIValidationCode.Success, null, UIViewType.All ) );
			}

			// Added whether or not the required check failed, so an empty AbnOrWpn can produce two
			// failure entries.
			if(PayrollUtility.IsValidAbn( AbnOrWpn ) == false)
			{
				innerResults.Add(
					new UIValidationResult(
						this,
						"AbnOrWpn",
						Severity.Error,
						UIValidationCode.FringeBenefitsEmployeeReturnInvalidAbn,
						null,
						UIViewType.All ) );
			}
			else
			{
				innerResults.Add( new UIValidationResult( this, "AbnOrWpn", Severity.Error, UIValidationCode.Success, null, UIViewType.All ) );
			}

			return innerResults;
		}

		/// <summary>
		/// Only non-empty company values overwrite the settings. Fields whose source is empty keep
		/// their current values, but Name is always cleared. State is set before Postcode and
		/// Country because the State setter may write them. When the company state is "OTH",
		/// Postcode first becomes the forced value and is then replaced by the company postcode if
		/// one exists.
		/// </summary>
		public void InitializeFromCompanyRecord()
		{
			// Splits the company address into Line1, Line2, Suburb, State, Postcode and Country,
			// which are mapped onto the street, city and location properties below.
			var addressLines = AddressLinesUtility.GetAddressLinesBlock( Context.Company.Address );

			// Suppresses per-property notifications for the whole copy, including the Postcode and
			// Country writes triggered inside the State setter.
			SuppressUIPropertyChanged = true;
			if(string.IsNullOrEmpty( Context.Company.CompanyName ) == false)
			{
				CompanyName = FormatDataUsingRules( Context.Company.CompanyName, "CompanyName" );
			}

			if(string.IsNullOrEmpty( addressLines.Line1 ) == false)
			{
				StreetAddress1 = FormatDataUsingRules( addressLines.Line1, "StreetAddress1" );
			}

			if(string.IsNullOrEmpty( addressLines.Line2 ) == false)
			{
				StreetAddress2 = FormatDataUsingRules( addressLines.Line2, "StreetAddress2" );
			}

			if(string.IsNullOrEmpty( addressLines.Suburb ) == false)
			{
				City = FormatDataUsingRules( addressLines.Suburb, "City" );
			}

			if(string.IsNullOrEmpty( addressLines.State ) == false)
			{
				State = FormatDataUsingRules( addressLines.State, "State" );
			}

			if(string.IsNullOrEmpty( addressLines.Postcode ) == false)
			{
				Postcode = FormatDataUsingRules( addressLines.Postcode, "Postcode" );
			}

			if(string.IsNullOrEmpty( addressLines.Country ) == false)
			{
				Country = FormatDataUsingRules( addressLines.Country, "Country" );
			}

			// Cleared even when a name is already present, so initialising always leaves the
			// required-name check failing until the user enters one.
			Name = "";

			if(string.IsNullOrEmpty( Context.Company.PhoneNumber ) == false)
			{
				Phone = FormatDataUsingRules( Context.Company.PhoneNumber, "Phone" );
			}

			if(string.IsNullOrEmpty( Context.Company.FaxNumber ) == false)
			{
				Fax = FormatDataUsingRules( Context.Company.FaxNumber, "Fax" );
			}

			if(string.IsNullOrEmpty( Context.Company.Email ) == false)
			{
				Email = FormatDataUsingRules( Context.Company.Email, "Email" );
			}

			if(string.IsNullOrEmpty( Context.Company.ABN ) == false)
			{
				AbnOrWpn = FormatDataUsingRules( Context.Company.ABN, "AbnOrWpn" );
			}

			if (string.IsNullOrEmpty(Context.Company.ABNBranch) == false)
			{
				// The branch passes through the ^(\d{3})$ rule first. "005" survives and is stored
				// as 5, showing "005". "5" fails the match and becomes "", which the setter stores
				// as 0.
				AbnBranch = FormatDataUsingRules(Context.Company.ABNBranch, "AbnBranch");
			}

			SuppressUIPropertyChanged = false;
		}

		/// <summary>
		/// Null or empty input is returned as is. Otherwise the value is space-collapsed and then,
		/// in a fixed order, uppercased, matched or filtered by at most one regex rule, and finally
		/// passed through the remaining rules in list order. StringRequired and unknown rule names
		/// are ignored.
		/// </summary>
		private string FormatDataUsingRules( string initialValue, string propName )
		{
			if(string.IsNullOrEmpty( initialValue ))
			{
				return initialValue;
			}

			var result = StringUtility.RemoveExtraSpaces(initialValue);

			// Property names are matched case-insensitively, so "postcode" selects the Postcode
			// rules.
			var rules = UiRules.Where(a => String.Compare(a.PropertyName, propName, StringComparison.InvariantCultureIgnoreCase) == 0).ToList();

			// Uppercasing runs before the regex, which matters for State. "ab" becomes "AB" and
			// then passes the [A-Z] filter; filtering first would strip both letters.
			var upperCaseRule = rules.FirstOrDefault( a => a.RuleName == "CommonBusinessRules.UpperCaseRequired" );
			if(upperCaseRule != null)
			{
				result = result.ToUpper();
				// The handled rule is removed so the loop below does not see it again.
				rules.Remove( upperCaseRule );
			}

			// Only the first regex rule for the property is applied. A ValidChars pattern removes
			// characters, and any other pattern keeps or blanks the whole value.
			var regExRule = rules.FirstOrDefault( a => a.RuleName == "CommonBusinessRules.RegularExpressionMatch" );
			if(regExRule != null)
			{
				result = ApplyRegExpressRule(result, regExRule );
				rules.Remove( regExRule );
			}

			// Rules run in list order on the already filtered value. A blanked value flows on: ""
			// fails integer parsing and stays "". For example, a 250-character CompanyName is cut
			// to 200.
			foreach(IUIBusinessRuleDescriptor rule in rules)
			{
				if(String.CompareOrdinal( rule.RuleName, "CommonBusinessRules.StringMaxLength" ) == 0)
				{
					result = ApplyStringMaxLenghRule(result, rule );
				}
				else if(String.CompareOrdinal( rule.RuleName, "CommonBusinessRules.IntegerMinValue" ) == 0)
				{
					result = ApplyIntegerValueRule( result, rule, false );
				}
				else if(String.CompareOrdinal( rule.RuleName, "CommonBusinessRules.IntegerMaxValue" ) == 0)
				{
					result = ApplyIntegerValueRule( result, rule, true );
				}
				else if(String.CompareOrdinal( rule.RuleName, "PaymentSummaryCompanyContactDetailsValidation.ValidationAbn" ) == 0)
				{
					// By this point AbnOrWpn has already passed the spaced-digit regex. "12 345
					// 678 901" reaches IsValidAbn, but an unspaced "12345678901" was blanked
					// earlier.
					result = PayrollUtility.IsValidAbn( result ) ? result : string.Empty;
				}
			}

			return result;
		}

		/// <summary>
		/// Non-integer input becomes empty, an unparsable limit leaves the input unchanged, and an
		/// out-of-range value becomes empty. With a minimum of 0, "-1" becomes "". With a maximum
		/// of 999, "1000" becomes "" and "999" is kept. Parameters must hold at least one entry,
		/// since First throws on an empty sequence.
		/// </summary>
		private string ApplyIntegerValueRule( string input, IUIBusinessRuleDescriptor rule, bool isMax )
		{
			int inputValue;
			if(int.TryParse( input, out inputValue ) == false)
			{
				return string.Empty;
			}
			var par = rule.Parameters.First();
			int ruleValue;
			if(int.TryParse( par.Value, out ruleValue ) == false)
			{
				return input;
			}
			if(isMax && inputValue > ruleValue)
			{
				return string.Empty;
			}

			if(isMax == false && inputValue < ruleValue)
			{
				return string.Empty;
			}

			return input;
		}

		/// <summary>
		/// Unlike the integer rule, an unparsable Length blanks the value instead of keeping it.
		/// With Length 38, a 40-character address keeps its first 38 characters, and a shorter one
		/// is returned unchanged.
		/// </summary>
		private string ApplyStringMaxLenghRule( string input, IUIBusinessRuleDescriptor rule )
		{
			var par = rule.Parameters.First();
			int maxLength = 0;
			if(int.TryParse( par.Value, out maxLength ) == false)
			{
				return string.Empty;
			}
			if(input.Length <= maxLength)
			{
				return input;
			}
			return input.Substring( 0, maxLength );
		}

		/// <summary>
		/// An empty pattern returns the input unchanged. For ValidChars patterns, only the first
		/// '[' gets the negation, so a pattern with several character classes would have only its
		/// first class inverted.
		/// </summary>
		private string ApplyRegExpressRule( string input, IUIBusinessRuleDescriptor rule )
		{
			RuleParameter par = rule.Parameters.FirstOrDefault();
			if(String.IsNullOrEmpty( par.Value ))
			{
				return input;
			}
			string type = par.Type;
			string rexExpr = par.Value;

			// If it's a ValidChars regex (that makes sense)
			if(string.CompareOrdinal( type, "ValidChars" ) == 0)
			{
				// The convention is allow for ValidCharacter regexs to be of the form ^[A-Za-z ]*$ whereas when we use it as a replacement pattern we want ^[^A-Za-z ]*$
				// ie. it must be 'not' a member of the set of valid characters
				// We'll strip of the starting ^ and ending $ chars, insert a ^ after the opening [ and then substitute this pattern
				if(rexExpr.StartsWith( "^" ))
				{
					rexExpr = rexExpr.Substring( 1 );
				}
				if(rexExpr.EndsWith( "$" ))
				{
					rexExpr = rexExpr.Substring( 0, rexExpr.Length - 1 );
				}
				// A ValidChars pattern without '[' falls through to the whole-value test below
				// with its anchors already removed, so any substring match keeps the input.
				int pos = rexExpr.IndexOf( '[' );
				if(pos >= 0)
				{
					rexExpr = rexExpr.Insert( pos + 1, "^" );
					// With the pattern ^[0-9 ]*$, the replacement pattern becomes [^0-9 ]*, so
					// "(03) 5550-1234" becomes "03 55501234". The CompanyName pattern has its '['
					// after the opening parenthesis, and the negation lands there the same way.
					return Regex.Replace( input, rexExpr, "" );
				}
			}

			// Whole-value patterns keep or drop the value: a Postcode of "2000" is kept and "200"
			// becomes "".
			bool match = Regex.IsMatch( input, rexExpr );
			return match ? input : string.Empty;
		}
	}
}

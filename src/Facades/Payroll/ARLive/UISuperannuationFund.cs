/*
 * Wraps an ISuperannuationFund business object for the UI. Each property reads and writes the
 * wrapped object's matching member, and some setters normalise input first by trimming,
 * upper-casing, or removing spaces or dashes. SuperProductLookupId is a second name for
 * SuperProductName, and FundType converts between the enum and the stored int. Validation adds ABN
 * results for self-managed funds, using the online ABN lookup that the context provides.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ARLive
{
    using System.Collections.Generic;
    using System.Linq.Expressions;

    using VALNEVIK.Huxley.API.Core.Validation;
    using VALNEVIK.Huxley.API.Entities.PayrollAU;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.API.Enums;
    using VALNEVIK.Huxley.UI.Framework.BusinessRules;
    using VALNEVIK.Huxley.UI.Model.Context.ARLive;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.Utilities.ARLive.ABN;
    using VALNEVIK.Huxley.Utilities.Reflection;

    public class UISuperannuationFund : UIEntity<ISuperannuationFund>
    {
        public UISuperannuationFund(ISuperannuationFund fund)
            : base(fund)
        {
        }

        public string Description
        {
            get
            {
                return this.BusinessObject.Description;
            }

            set
            {
                // A null value stays null through ?.; otherwise leading and trailing whitespace is
                // removed before storing.
                this.BusinessObject.Description = value?.Trim();
            }
        }

        public string EmployerMembershipNumber
        {
            get
            {
                return this.BusinessObject.EmployerMembershipNumber;
            }

            set
            {
                this.BusinessObject.EmployerMembershipNumber = value;
            }
        }

        public string ContactPhoneNumber
        {
            get
            {
                return this.BusinessObject.ContactPhoneNumber;
            }

            set
            {
                this.BusinessObject.ContactPhoneNumber = value;
            }
        }

        public string Website
        {
            get
            {
                return this.BusinessObject.Website;
            }

            set
            {
                this.BusinessObject.Website = value;
            }
        }

        public string SuperProductId
        {
            get
            {
                return this.BusinessObject.SuperProductId;
            }

            set
            {
                // Stored upper-cased using the current culture; null stays null.
                this.BusinessObject.SuperProductId = value?.ToUpper();
            }
        }

        public string SuperProductName
        {
            get
            {
                return this.BusinessObject.SuperProductName;
            }

            set
            {
                this.BusinessObject.SuperProductName = value;
            }
        }

        public string SuperProductAbn
        {
            get
            {
                return this.BusinessObject.SuperProductAbn;
            }

            set
            {
                // Only spaces are removed, so "12 345 678 901" is stored as "12345678901"; other
                // separators are kept.
                this.BusinessObject.SuperProductAbn = value != null
                                                          ? value.Replace(" ", string.Empty)
                                                          : null;
            }
        }

        /// <summary>
        /// Reads and writes go through SuperProductName, so both properties show and change the
        /// same stored value.
        /// </summary>
        public string SuperProductLookupId
        {
            get
            {
                return this.SuperProductName;
            }

            set
            {
                this.SuperProductName = value;
            }
        }

        public SuperannuationFundType FundType
        {
            get
            {
                // The stored int is cast without range checking, so a number with no matching enum
                // member is returned as an unnamed enum value.
                return (SuperannuationFundType)this.BusinessObject.FundType;
            }

            set
            {
                this.BusinessObject.FundType = (int)value;
            }
        }

        public string BankNumber
        {
            get
            {
                return this.BusinessObject.BankNumber;
            }

            set
            {
                // Only dashes are removed, for example "062-000" becomes "062000"; spaces are
                // kept.
                this.BusinessObject.BankNumber = value != null
                                                     ? value.Replace("-", string.Empty)
                                                     : null;
            }
        }

        public string AccountNumber
        {
            get
            {
                return this.BusinessObject.AccountNumber;
            }

            set
            {
                this.BusinessObject.AccountNumber = value;
            }
        }

        public string ElectronicServiceAddress
        {
            get
            {
                return this.BusinessObject.ElectronicServiceAddress;
            }

            set
            {
                this.BusinessObject.ElectronicServiceAddress = value;
            }
        }

        public bool IsPaySuperFund
        {
            get
            {
                return this.BusinessObject.IsPaySuperFund;
            }

            set
            {
                this.BusinessObject.IsPaySuperFund = value;
            }
        }

        public string SuperFundIdentifier
        {
            get
            {
                return this.BusinessObject.SuperFundIdentifier;
            }

            set
            {
                this.BusinessObject.SuperFundIdentifier = value;
            }
        }

        public string FundAddress
        {
            get
            {
                return this.BusinessObject.FundAddress;
            }

            set
            {
                this.BusinessObject.FundAddress = value;
            }
        }

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(
            List<IUIValidationResult> results,
            string wrappedPropertyName)
        {
            // The cast happens before the fund type is checked, so a Context of another type makes
            // validation throw for every fund.
            var context = (ISuperannuationFundContext)this.Context;
            // The base results are copied into a new list, and the ABN results are appended after
            // them.
            var ret = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

            // Only self-managed funds get ABN checks; every other fund type returns just the base
            // results.
            if (this.FundType == SuperannuationFundType.SELF_MANAGED)
            {
                // The property name comes from the expression, so every ABN result is attached to
                // SuperProductAbn.
                var abnProperty = ObjectDescriber.GetName<string>(() => this.SuperProductAbn);

                // A null, empty or whitespace ABN gives the InvalidSuperFundAbn warning without
                // any online lookup.
                if (string.IsNullOrWhiteSpace(this.SuperProductAbn))
                {
                    ret.Add(
                        new UIValidationResult(
                            this,
                            abnProperty,
                            Severity.Warning,
                            UIValidationCode.InvalidSuperFundAbn));
                }
                else
                {
                    // The online lookup runs on every validation pass of a self-managed fund that
                    // has an ABN.
                    var abnInfo = context.GetAbnOnLineInformation(this.SuperProductAbn);

                    // A failed request and an ABN that does not exist each give a warning. A badly
                    // formatted ABN gives only an Information result. Any other status adds
                    // nothing.
                    if (abnInfo.Status == AbnOnLineStatus.RequestFailed)
                    {
                        ret.Add(
                        new UIValidationResult(
                            this,
                            abnProperty,
                            Severity.Warning,
                            UIValidationCode.SuperFundAbnAbrOnlineRequestFailed));
                    }
                    else if (abnInfo.Status == AbnOnLineStatus.NotExists)
                    {
                        ret.Add(
                        new UIValidationResult(
                            this,
                            abnProperty,
                            Severity.Warning,
                            UIValidationCode.InvalidSuperFundAbn));
                    }
                    else if (abnInfo.Status == AbnOnLineStatus.Invalid)
                    {
                        ret.Add(
                        new UIValidationResult(
                            this,
                            abnProperty,
                            Severity.Information,
                            UIValidationCode.ABNNotInCorrectFormat));
                    }
                }
            }

            return ret;
        }
    }
}

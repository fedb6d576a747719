/*
 * Presents a personalised-letters card merge summary as mail merge data. Each tagged property
 * reads one value straight from the summary and carries a MailMergeFieldFormat attribute, usually
 * a short label with a number. Id, Type and the localised type text are not tagged. Default super
 * fund details come from a fund supplied separately through a write-only property, and they read
 * as empty strings until one is supplied.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.ARLive;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.MsOffice.Integration.MailMerge;

namespace VALNEVIK.Huxley.UI.Model.Facades.Integration
{
    public class UICreatePersonalisedLettersMergeSummary : UIObject<IPersonalisedLettersCardMergeSummary>, IMailMergeData
    {
        public UICreatePersonalisedLettersMergeSummary(IPersonalisedLettersCardMergeSummary summary) : base(summary)
        {
        }

        /// <summary>
        /// Unlike the properties that follow, Id carries no merge attribute.
        /// </summary>
        public int Id
        {
            get { return BusinessObject.Id; }
        }

        /// <summary>
        /// Company block: name, phone, identifier, ABN and four address lines. Each is returned
        /// exactly as the summary holds it, with no trimming or null substitution.
        /// </summary>
        [MailMergeFieldFormat("Company", 50)]
        public string Company
        {
            get { return BusinessObject.Company; }
        }

        [MailMergeFieldFormat("CPhone", 20)]
        public string CompanyPhone
        {
            get { return BusinessObject.CompanyPhone; }
        }

        [MailMergeFieldFormat("CID", 10)]
        public string CompanyId
        {
            get { return BusinessObject.CompanyId; }
        }

        [MailMergeFieldFormat("CAdd1", 50)]
        public string CompanyAdd1
        {
            get { return BusinessObject.CompanyAdd1; }
        }

        [MailMergeFieldFormat("CAdd2", 20)]
        public string CompanyAdd2
        {
            get { return BusinessObject.CompanyAdd2; }
        }

        [MailMergeFieldFormat("CAdd3", 20)]
        public string CompanyAdd3
        {
            get { return BusinessObject.CompanyAdd3; }
        }

        [MailMergeFieldFormat("CAdd4", 20)]
        public string CompanyAdd4
        {
            get { return BusinessObject.CompanyAdd4; }
        }

        /// <summary>
        /// Card block: the card name and five address lines use the labels Name and Add1 to Add5.
        /// Add1 is given 50, like CAdd1, while the other lines are given 20.
        /// </summary>
        [MailMergeFieldFormat("Name", 40)]
        public string CardName
        {
            get { return BusinessObject.CardName; }
        }

        [MailMergeFieldFormat("Add1", 50)]
        public string Address1
        {
            get { return BusinessObject.Address1; }
        }

        [MailMergeFieldFormat("Add2", 20)]
        public string Address2
        {
            get { return BusinessObject.Address2; }
        }

        [MailMergeFieldFormat("Add3", 20)]
        public string Address3
        {
            get { return BusinessObject.Address3; }
        }

        [MailMergeFieldFormat("Add4", 20)]
        public string Address4
        {
            get { return BusinessObject.Address4; }
        }

        [MailMergeFieldFormat("Add5", 20)]
        public string Address5
        {
            get { return BusinessObject.Address5; }
        }

        /// <summary>
        /// The first city, state and postcode get only a number and no label. City1 uses 20, while
        /// State1 and Post1 use 10.
        /// </summary>
        [MailMergeFieldFormat(20)]
        public string City1
        {
            get { return BusinessObject.City1; }
        }

        [MailMergeFieldFormat(10)]
        public string State1
        {
            get { return BusinessObject.State1; }
        }

        [MailMergeFieldFormat(10)]
        public string Post1
        {
            get { return BusinessObject.Post1; }
        }

        /// <summary>
        /// The shipping address lines repeat the card address layout with an S prefix on each
        /// label. The second city, state and postcode that follow all use 20.
        /// </summary>
        [MailMergeFieldFormat("SAdd1", 50)]
        public string ShippingAddress1
        {
            get { return BusinessObject.ShippingAddress1; }
        }

        [MailMergeFieldFormat("SAdd2", 20)]
        public string ShippingAddress2
        {
            get { return BusinessObject.ShippingAddress2; }
        }

        [MailMergeFieldFormat("SAdd3", 20)]
        public string ShippingAddress3
        {
            get { return BusinessObject.ShippingAddress3; }
        }

        [MailMergeFieldFormat("SAdd4", 20)]
        public string ShippingAddress4
        {
            get { return BusinessObject.ShippingAddress4; }
        }

        [MailMergeFieldFormat("SAdd5", 20)]
        public string ShippingAddress5
        {
            get { return BusinessObject.ShippingAddress5; }
        }

        [MailMergeFieldFormat(20)]
        public string City2
        {
            get { return BusinessObject.City2; }
        }

        [MailMergeFieldFormat(20)]
        public string State2
        {
            get { return BusinessObject.State2; }
        }

        [MailMergeFieldFormat(20)]
        public string Post2
        {
            get { return BusinessObject.Post2; }
        }

        [MailMergeFieldFormat(20)]
        public string Phone1
        {
            get { return BusinessObject.Phone1; }
        }

        [MailMergeFieldFormat(20)]
        public string Phone2
        {
            get { return BusinessObject.Phone2; }
        }

        [MailMergeFieldFormat(20)]
        public string Fax
        {
            get { return BusinessObject.Fax; }
        }

        [MailMergeFieldFormat(20)]
        public string Salutation
        {
            get { return BusinessObject.Salutation; }
        }

        [MailMergeFieldFormat(20)]
        public string Contact
        {
            get { return BusinessObject.Contact; }
        }

        /// <summary>
        /// Balance and Overdue are decimals formatted with C2, the standard .NET currency format
        /// with two decimals. For example, 1234.5 becomes 1,234.50 with the current culture's
        /// currency symbol.
        /// </summary>
        [MailMergeFieldFormat("Balance", "C2", false, 20)]
        public decimal CurrentBalance
        {
            get { return BusinessObject.Balance; }
        }

        [MailMergeFieldFormat("Overdue", "C2", false, 20)]
        public decimal Overdue
        {
            get { return BusinessObject.Overdue; }
        }

        [MailMergeFieldFormat("X", 15)]
        public string CardIdentifier
        {
            get { return BusinessObject.CardIdentifier; }
        }

        [MailMergeFieldFormat("TFN", 11)]
        public string TaxFileNumber
        {
            get { return BusinessObject.TaxFileNumber; }
        }

        [MailMergeFieldFormat("ABN", 20)]
        public string CompanyABN
        {
            get { return BusinessObject.CompanyABN; }
        }

        /// <summary>
        /// Neither of these is tagged for merging. StringType looks up the localised text through
        /// the context's product profile on every read.
        /// </summary>
        public CardType Type
        {
            get { return BusinessObject.Type; }
        }

        public string StringType
        {
            get { return Type.GetLocalisedText(Context.ProductProfile); }
        }

        /// <summary>
        /// Holds the wrapped default fund. It stays null until SuperFund is set, which is why each
        /// super getter below checks it first.
        /// </summary>
        private UISuperannuationFund _defaultSuperFund;

        /// <summary>
        /// Write-only: the caller supplies the business fund, which BuildUIObject wraps into a
        /// UISuperannuationFund. Setting it again replaces the earlier fund.
        /// </summary>
        public ISuperannuationFund SuperFund
        {
            set { _defaultSuperFund = BuildUIObject<ISuperannuationFund, UISuperannuationFund>(value); }
        }

        [MailMergeFieldFormat(255)]
        public string DefaultSuper
        {
            // Returns the fund description, or an empty string when no fund has been supplied, so
            // letters for cards without a fund get a blank field.
            get
            {
                if (_defaultSuperFund != null)
                {
                    return _defaultSuperFund.Description;
                }
                return string.Empty;
            }
        }

        [MailMergeFieldFormat(255)]
        public string SuperFundNo
        {
            // The same null check as DefaultSuper, applied here to the employer membership number.
            get
            {
                if (_defaultSuperFund != null)
                {
                    return _defaultSuperFund.EmployerMembershipNumber;
                }
                return string.Empty;
            }
        }

        [MailMergeFieldFormat(255)]
        public string SuperContactPhone
        {
            // The same null check, applied here to the fund's contact phone number.
            get
            {
                if (_defaultSuperFund != null)
                {
                    return _defaultSuperFund.ContactPhoneNumber;
                }
                return string.Empty;
            }
        }

        [MailMergeFieldFormat(255)]
        public string SuperFundWWW
        {
            // The same null check, applied here to the fund's website.
            get
            {
                if (_defaultSuperFund != null)
                {
                    return _defaultSuperFund.Website;
                }
                return string.Empty;
            }
        }
    }
}

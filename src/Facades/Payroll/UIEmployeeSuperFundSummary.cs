/*
 * Wraps an IEmployeeSuperFundSummary for the UI and exposes its fields as read-only properties.
 * Some properties are tagged with MailMergeFieldFormatAttribute, giving a field name and a number,
 * so the summary can serve as IMailMergeData. The company name can be overridden locally;
 * otherwise it is read from the business object and cached. A default super fund can be assigned
 * and is wrapped as a UISuperannuationFund; its fields feed the default-fund merge properties,
 * which return empty strings until a fund is set.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.MsOffice.Integration.MailMerge;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Mapper;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.ARLive;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{
    public class UIEmployeeSuperFundSummary : UIObject<IEmployeeSuperFundSummary>, IUICheckable, IMailMergeData
    {
        /// <summary>
        /// Holds either a local override or the cached business-object value; null means neither is
        /// present yet.
        /// </summary>
        private string _companyName;
        /// <summary>
        /// Stays null until DefaultSuperFund is assigned; every default-fund property checks it
        /// before reading.
        /// </summary>
        private UISuperannuationFund _defaultSuperFund;

        public UIEmployeeSuperFundSummary(IEmployeeSuperFundSummary cat)
            : base(cat)
        {
        }

        public int Id
        {
            get { return BusinessObject.Id; }
        }

        [MailMergeFieldFormatAttribute("Name", 50)]
        public string EmployeeName
        {
            get { return BusinessObject.EmployeeName; }
        }

        [MailMergeFieldFormatAttribute("X", 15)]
        public string CardId
        {
            get { return BusinessObject.CardId; }
        }

        [MailMergeFieldFormatAttribute("TFN", 20)]
        public string TFN
        {
            get { return BusinessObject.TFN; }
        }

        [MailMergeFieldFormatAttribute("Company", 40)]
        public string CompanyName
        {
            // Only a non-null value gets cached. If the business object returns null, each read
            // asks it again, and assigning null drops an override.
            get { return _companyName ?? (_companyName = BusinessObject.CompanyName); }
            set { _companyName = value; }
        }

        [MailMergeFieldFormatAttribute("ABN", 20)]
        public string ABN
        {
            get { return BusinessObject.ABN; }
        }

        public int SuperFundId
        {
            get
            {
                var superFundId = BusinessObject.SuperFundId;
                // A missing fund ID comes back as 0, so a fund ID of 0 and no fund look the same
                // to callers.
                return superFundId == null ? 0 : superFundId.GetValueOrDefault();
            }
        }

        public string SuperFundName
        {
            get { return BusinessObject.SuperFundName; }
        }

        public string SuperFundNum
        {
            get { return BusinessObject.SuperFundNum; }
        }

        public string SuperFundContactPhone
        {
            get { return BusinessObject.SuperFundContactPhone; }
        }

        public string SuperFundWWW
        {
            get { return BusinessObject.SuperFundWWW; }
        }

        /// <summary>
        /// Write-only: each assignment replaces the wrapped default fund that the default-fund
        /// merge properties read.
        /// </summary>
        public ISuperannuationFund DefaultSuperFund
        {
            set { _defaultSuperFund = this.BuildUIObject<ISuperannuationFund, UISuperannuationFund>(value); }
        }

        [MailMergeFieldFormatAttribute("DefaultSuper", 50)]
        public string DefaultSuperFundName
        {
            get
            {
                if (_defaultSuperFund != null)
                    return _defaultSuperFund.Description;

                return string.Empty;
            }
        }

        [MailMergeFieldFormatAttribute("SuperFundNo", 20)]
        public string DefaultSuperFundNum
        {
            get
            {
                // Shows only the part of SuperProductId that GetUSI extracts, not the whole ID.
                if (_defaultSuperFund != null)
                    return GetUSI(_defaultSuperFund.SuperProductId);

                return string.Empty;

            }
        }

        [MailMergeFieldFormatAttribute("SuperContactPhone", 20)]
        public string DefaultSuperFundContactPhone
        {
            get
            {
                if (_defaultSuperFund != null)
                    return _defaultSuperFund.ContactPhoneNumber;

                return string.Empty;
            }
        }

        [MailMergeFieldFormatAttribute("SuperFundWWW", 50)]
        public string DefaultSuperFundWWW
        {
            get
            {
                if (_defaultSuperFund != null)
                    return _defaultSuperFund.Website;

                return string.Empty;
            }
        }

        public bool Checked { get; set; }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// Passes the ID and '/' to StringUtility.GetEndOfStringAfterDelimiter. What comes back for
        /// a null ID, or one without '/', depends on that helper.
        /// </summary>
        private string GetUSI(string superProductId)
        {
            return StringUtility.GetEndOfStringAfterDelimiter(superProductId, '/');
        }
    }
}

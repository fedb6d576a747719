/*
 * Presents one rule allocation line for the UI, mapping between its stored ids and lookup objects
 * for the account, job and tax code. Each lookup property builds its object from the stored id on
 * first read and caches it. Writing a lookup writes the id back, using 0 for no account and null
 * for no job or tax code. The id, type, value, line number and tax-inclusive properties pass
 * straight through to the business object. IsObjectInDefaultState reports whether the line is
 * still blank.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    using VALNEVIK.Huxley.API.BankFeeds;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Services;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
    using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;

    public class UIBankFeedRuleAllocation : UIEntity<IBankFeedRuleAllocation>, IUIObjectInDefaultState
    {
        private UIAccountLookup _accountLookup;

        private UIJobLookup _jobLookup;

        private UITaxCode _taxCode;

        public UIBankFeedRuleAllocation()
        {
        }

        public UIBankFeedRuleAllocation(IBankFeedRuleAllocation allocation) : base(allocation)
        {
        }

        [BusinessEntityPropertyMapping("AccountId")]
        public UIAccountLookup AccountLookup
        {
            get
            {
                // An AccountId of 0 stands for no account, so no lookup is built and the getter
                // returns null until an id is stored.
                if (this._accountLookup == null && this.BusinessObject.AccountId != 0)
                {
                    this._accountLookup = BuildLookup<UIAccountLookup, IAccountLookup>(this.BusinessObject.AccountId);
                }

                return this._accountLookup;
            }

            set
            {
                this._accountLookup = value;
                if (value != null)
                {
                    this.BusinessObject.AccountId = value.Id;
                }
                else
                {
                    this.BusinessObject.AccountId = 0;
                }
            }
        }

        public string AccountName
        {
            get
            {
                // Reads only the cached field, not AccountLookup, so this returns an empty string
                // until the lookup has been read or set once; it never triggers a build.
                if (this._accountLookup != null)
                {
                    return this._accountLookup.AccountName;
                }

                return string.Empty;
            }
        }

        [BusinessEntityPropertyMapping("JobId")]
        public UIJobLookup JobLookup
        {
            get
            {
                // Unlike the account lookup, this builds even when JobId is null. If BuildLookup
                // returns null, the field stays null and the build is attempted again on the next
                // read.
                if (this._jobLookup == null)
                {
                    this._jobLookup = BuildLookup<UIJobLookup, IJobLookup>(this.BusinessObject.JobId);
                }

                return this._jobLookup;
            }

            set
            {
                this._jobLookup = value;
                if (value != null)
                {
                    this.BusinessObject.JobId = value.Id;
                }
                else
                {
                    this.BusinessObject.JobId = null;
                }
            }
        }

        /// <summary>
        /// Writes only the stored id and leaves any cached _jobLookup in place, so JobLookup keeps
        /// returning the cached object after this is set.
        /// </summary>
        public int? JobId
        {
            get
            {
                return this.BusinessObject.JobId;
            }

            set
            {
                this.BusinessObject.JobId = value;
            }
        }

        [BusinessEntityPropertyMapping("TaxCodeId")]
        public UITaxCode TaxCode
        {
            get
            {
                if (this._taxCode == null)
                {
                    // With no tax code id nothing is built, so TaxCode reads null for as long as
                    // TaxCodeId is null.
                    if (this.BusinessObject.TaxCodeId.HasValue)
                    {
                        this._taxCode = this.BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>(this.BusinessObject.TaxCodeId);
                    }
                }

                return this._taxCode;
            }

            set
            {
                this._taxCode = value;
                if (value != null)
                {
                    this.BusinessObject.TaxCodeId = value.Id;
                }
                else
                {
                    this.BusinessObject.TaxCodeId = null;
                }
            }
        }

        /// <summary>
        /// Writes only the stored id and leaves any cached _taxCode in place, as with JobId.
        /// </summary>
        public int? TaxCodeId
        {
            get
            {
                return this.BusinessObject.TaxCodeId;
            }

            set
            {
                this.BusinessObject.TaxCodeId = value;
            }
        }

        public BankFeedRuleAllocationType AllocationType
        {
            get
            {
                return this.BusinessObject.AllocationType;
            }

            set
            {
                this.BusinessObject.AllocationType = value;
            }
        }

        public decimal AllocationValue
        {
            get
            {
                return this.BusinessObject.AllocationValue;
            }

            set
            {
                this.BusinessObject.AllocationValue = value;
            }
        }

        public int LineNumber
        {
            get
            {
                return this.BusinessObject.LineNumber;
            }

            set
            {
                this.BusinessObject.LineNumber = value;
            }
        }

        public bool TaxInclusive
        {
            get
            {
                return this.BusinessObject.TaxInclusive;
            }

            set
            {
                this.BusinessObject.TaxInclusive = value;
            }
        }

        public bool IsTaxExclusive
        {
            get
            {
                return !this.BusinessObject.TaxInclusive;
            }
        }

        private bool IsEmpty
        {
            get
            {
                // A line counts as blank when it has account 0, no job, a value of 0, and a tax
                // code id that is null or 0. Type, line number and the tax-inclusive flag are
                // ignored. A first line from the list, at 100 percent, is not blank, while a later
                // zero-amount line with nothing picked is.
                return this.BusinessObject.AccountId == 0 && this.BusinessObject.JobId == null && this.AllocationValue == 0 && (this.BusinessObject.TaxCodeId == 0 || this.BusinessObject.TaxCodeId == null);
            }
        }

        public bool IsObjectInDefaultState
        {
            get
            {
                return this.IsEmpty;
            }
        }
    }
}

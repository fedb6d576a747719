namespace VALNEVIK.Huxley.UI.Model.Facades.Jobs
{
    #region

    using System;
    using System.Collections.Generic;
    using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.API.Core.Validation;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.Presentation.API;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Framework.BusinessRules;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Cards;

    #endregion

    /// <summary>
    /// UIJob class
    /// </summary>
    public class UIJob : UIEntity<IJob>, IConvertible
    {
        #region Properties

        private UIJob _parentJob;
        private UICard _customerCard;

        #endregion

        /// <summary>
        /// UIJob
        /// </summary>
        /// <param name="Job">Job</param>
        public UIJob(IJob Job)
            : base(Job)
        {
        }

        /// <summary>
        /// Job name
        /// </summary>
        [BusinessEntityPropertyMapping("Name")]
        public string JobName
        {
            get { return this.BusinessObject.Name; }
            set { this.BusinessObject.Name = value; }
        }

        /// <summary>
        /// Job decription
        /// </summary>
        [BusinessEntityPropertyMapping("Description")]
        public string Description
        {
            get { return this.BusinessObject.Description; }
            set { this.BusinessObject.Description = value; }
        }

        /// <summary>
        /// Job contact
        /// </summary>
        [BusinessEntityPropertyMapping("Contact")]
        public string Contact
        {
            get { return this.BusinessObject.Contact; }
            set { this.BusinessObject.Contact = value; }
        }

        /// <summary>
        /// Job manager
        /// </summary>
        [BusinessEntityPropertyMapping("Manager")]
        public string Manager
        {
            get { return this.BusinessObject.Manager; }
            set { this.BusinessObject.Manager = value; }
        }

        /// <summary>
        /// Job IsTrackingReimbursements
        /// </summary>
        [BusinessEntityPropertyMapping("IsTrackingReimbursements")]
        public bool IsTrackingReimbursements
        {
            get { return this.BusinessObject.IsTrackingReimbursements; }
            set { this.BusinessObject.IsTrackingReimbursements = value; }
        }

        /// <summary>
        /// Job TrackingReimbursements property to display a tick or nothing
        /// </summary>
        public string IsTrackingReimbursementsText
        {
            // The tick is the character "ü", which displays as a tick only in a symbol font; under
            // an ordinary font it shows as a letter. False yields an empty string, not a blank.
            get { return this.IsTrackingReimbursements == true ? "ü" : string.Empty; }
        }

        /// <summary>
        /// Job Joblevel
        /// </summary>
        /// <returns>Level for the job</returns>
        [BusinessEntityPropertyMapping("Joblevel")]
        public short Joblevel
        {
            // Level is counted by walking up ParentJob, so a top-level job is 1 and its grandchild
            // is 3. Each step may lazily load a parent through the service. A cycle in ParentJobId
            // would never end.
            get
            {
                // Starts at 1 so that the padding below is zero for top-level jobs.
                short lvl = 1;
                for (var parentJob = this.ParentJob; parentJob != null; parentJob = parentJob.ParentJob)
                {
                    lvl++;
                }

                return lvl;
            }
        }

        /// <summary>
        /// Job Header (Group)
        /// </summary>
        [BusinessEntityPropertyMapping("IsHeader")]
        public bool IsJobHeader
        {
            get { return this.BusinessObject.IsHeader; }
            set { this.BusinessObject.IsHeader = value; }
        }

        /// <summary>
        /// Job visibility
        /// </summary>
        [BusinessEntityPropertyMapping("IsVisible")]
        public bool IsJobInactive
        {
            // IsJobInactive and IsActive both map to IsVisible with opposite sense; setting one
            // always flips the other.
            get { return !this.BusinessObject.IsVisible; }
            set { this.BusinessObject.IsVisible = !value; }
        }

        /// <summary>
        /// Job visibility
        /// </summary>
        [BusinessEntityPropertyMapping("IsVisible")]
        public bool IsActive
        {
            get { return this.BusinessObject.IsVisible; }
            set { this.BusinessObject.IsVisible = value; }
        }

        /// <summary>
        /// Job Number
        /// </summary>
        [BusinessEntityPropertyMapping("Identifier")]
        public string JobNumber
        {
            get { return this.BusinessObject.Identifier; }
            // Trim throws on null, so JobNumber can never be assigned null.
            set { this.BusinessObject.Identifier = value.Trim(); }
        }

        /// <summary>
        /// An equivalent Job number to JobNumber property for display
        /// Pads JobNumber according to the job level
        /// </summary>
        public string PaddedJobNumber
        {
            get
            {
                // Five spaces per level below the top: a level-3 job gets 10 leading spaces.
                return new string(' ', 5 * (this.Joblevel - 1)) + this.JobNumber;
            }
        }

        /// <summary>
        /// An equivalent Job name to JobName property for display
        /// Pads JobName according to the job level
        /// </summary>
        public string PaddedJobName
        {
            get
            {
                return new string(' ', 5 * (this.Joblevel - 1)) + this.JobName;
            }
        }

        /// <summary>
        /// Link to the parent job that is a part of the tree hierarchy, if any
        /// </summary>
        [BusinessEntityPropertyMapping("ParentJobId")]
        public UIJob ParentJob
        {
            get
            {
                // A null cache cannot be told apart from "no parent", so a job without a parent
                // asks for it again on every read.
                if (this._parentJob == null)
                {
                    this._parentJob = this.BuildUIObject<IJobService, IJob, UIJob>(this.BusinessObject.ParentJobId);
                }

                return this._parentJob;
            }

            set
            {
                // The cached wrapper and ParentJobId are set together so they stay in step; null
                // clears both.
                this._parentJob = value;

                if (value != null)
                {
                    this.BusinessObject.ParentJobId = value.Id;
                }
                else
                {
                    this.BusinessObject.ParentJobId = null;
                }
            }
        }

        /// <summary>
        /// Sets the parent of the UIJob if the Ids match 
        /// </summary>
        /// <param name="parentIJob">I jobs parent</param>
        public void InjectParentIJob(IJob parentIJob)
        {
            // A parent with a different Id is ignored without notice, so callers may offer every
            // job in a list to each child.
            if (parentIJob.Id == this.BusinessObject.ParentJobId)
            {
                this._parentJob = this.BuildUIObject<IJob, UIJob>(parentIJob);
            }
        }

        /// <summary>
        /// Children job ids as part of the tree hierarchy, if any
        /// </summary>
        [BusinessEntityPropertyMapping("Children")]
        public IEnumerable<int> Children
        {
            get { return this.BusinessObject.Children; }
        }

        /// <summary>
        /// Job StartDate
        /// </summary>
        [BusinessEntityPropertyMapping("StartDate")]
        public DateTime? StartDate
        {
            get { return this.BusinessObject.StartDate; }
            set { this.BusinessObject.StartDate = value; }
        }

        /// <summary>
        /// Job EndDate
        /// </summary>
        [BusinessEntityPropertyMapping("EndDate")]
        public DateTime? EndDate
        {
            get { return this.BusinessObject.EndDate; }
            set { this.BusinessObject.EndDate = value; }
        }

        /// <summary>
        /// Job Percent Completed
        /// </summary>
        [BusinessEntityPropertyMapping("PercentCompleted")]
        public double PercentCompleted
        {
            get { return this.BusinessObject.PercentCompleted; }

            set
            {
                this.BusinessObject.PercentCompleted = value;
            }
        }

        /// <summary>
        /// Link to the Customer Card associated with this Job, if any
        /// </summary>
        [BusinessEntityPropertyMapping("CustomerCardId")]
        public UICard CustomerCard
        {
            get
            {
                // Same lazy load as ParentJob; a job with no customer card retries the lookup each
                // time.
                if (this._customerCard == null)
                {
                    this._customerCard = this.BuildUIObject<IIntCardService, ICard, UICard>(this.BusinessObject.CustomerCardId);
                }

                return this._customerCard;
            }

            set
            {
                this._customerCard = value;

                if (value != null)
                {
                    this.BusinessObject.CustomerCardId = value.Id;
                }
                else
                {
                    this.BusinessObject.CustomerCardId = null;
                }
            }
        }

        /// <summary>
        /// Sets the customer card of the UIJob if the Ids match 
        /// </summary>
        /// <param name="customerCard">Customer card</param>
        public void InjectCustomerICard(ICard customerCard)
        {
            // Only a card whose Id matches CustomerCardId is cached; any other is dropped.
            if (customerCard.Id == this.BusinessObject.CustomerCardId)
            {
                this._customerCard = this.BuildUIObject<ICard, UICard>(customerCard);
            }
        }

        #region Implemented Members of Interface IConvertible

        /// <summary>
        /// Gets the type code of this system type.
        /// </summary>
        /// <returns>Type Code</returns>
        TypeCode IConvertible.GetTypeCode()
        {
            // Object type code tells Convert that only ToType is meaningful; every primitive
            // conversion below throws.
            return TypeCode.Object;
        }

        /// <summary>
        /// The to boolean
        /// </summary>
        /// <param name="provider">The provider</param>
        /// <returns>The System.Boolean value.</returns>
        /// <exception cref="NotSupportedException">The exception</exception>
        bool IConvertible.ToBoolean(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The to byte
        /// </summary>
        /// <param name="provider">The provider</param>
        /// <returns>The System.Byte value.</returns>
        /// <exception cref="NotSupportedException">The exception</exception>
        byte IConvertible.ToByte(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The to char
        /// </summary>
        /// <param name="provider">The provider</param>
        /// <returns>The System.Char value.</returns>
        /// <exception cref="NotSupportedException">The exception</exception>
        char IConvertible.ToChar(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The to date time
        /// </summary>
        /// <param name="provider">The provider</param>
        /// <returns>The System.DateTime value.</returns>
        /// <exception cref="NotSupportedException">The exception</exception>
        DateTime IConvertible.ToDateTime(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The to decimal
        /// </summary>
        /// <param name="provider">The provider</param>
        /// <returns>The System.Decimal value.</returns>
        /// <exception cref="NotSupportedException">The exception</exception>
        decimal IConvertible.ToDecimal(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The to double
        /// </summary>
        /// <param name="provider">The provider</param>
        /// <returns>The System.Double value.</returns>
        /// <exception cref="NotSupportedException">The exception</exception>
        double IConvertible.ToDouble(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The to int 16
        /// </summary>
        /// <param name="provider">The provider</param>
        /// <returns>The System.Int16 value.</returns>
        /// <exception cref="NotSupportedException">The exception</exception>
        short IConvertible.ToInt16(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The to int 32
        /// </summary>
        /// <param name="provider">The provider</param>
        /// <returns>The System.Int32 value.</returns>
        /// <exception cref="NotSupportedException">The exception</exception>
        int IConvertible.ToInt32(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The to int 64
        /// </summary>
        /// <param name="provider">The provider</param>
        /// <returns>The System.Int64 value.</returns>
        /// <exception cref="NotSupportedException">The exception</exception>
        long IConvertible.ToInt64(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The to s byte
        /// </summary>
        /// <param name="provider">The provider</param>
        /// <returns>The System.SByte value.</returns>
        /// <exception cref="NotSupportedException">The exception</exception>
        sbyte IConvertible.ToSByte(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The to single
        /// </summary>
        /// <param name="provider">The provider</param>
        /// <returns>The System.Single value.</returns>
        /// <exception cref="NotSupportedException">The exception</exception>
        float IConvertible.ToSingle(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The to string
        /// </summary>
        /// <param name="provider">The provider</param>
        /// <returns>The System.String value.</returns>
        /// <exception cref="NotSupportedException">The exception</exception>
        string IConvertible.ToString(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The to type
        /// </summary>
        /// <param name="conversionType">The conversion type</param>
        /// <param name="provider">The provider</param>
        /// <returns>Converted UI Entity</returns>
        /// <exception cref="NotSupportedException">The exception</exception>
        object IConvertible.ToType(Type conversionType, IFormatProvider provider)
        {
            // The only supported conversion is to UIJobLookup, which lets lookup-bound controls
            // take a UIJob directly.
            if (conversionType == typeof(UIJobLookup))
            {
                return this.GetUIEntityFromLookup();
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// The to u int 16
        /// </summary>
        /// <param name="provider">The provider</param>
        /// <returns>The System.UInt16 value.</returns>
        /// <exception cref="NotSupportedException">The exception</exception>
        ushort IConvertible.ToUInt16(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The to u int 32
        /// </summary>
        /// <param name="provider">The provider</param>
        /// <returns>The System.UInt32 value.</returns>
        /// <exception cref="NotSupportedException">The exception</exception>
        uint IConvertible.ToUInt32(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The to u int 64
        /// </summary>
        /// <param name="provider">The provider</param>
        /// <returns>The System.UInt64 value.</returns>
        /// <exception cref="NotSupportedException">The exception</exception>
        ulong IConvertible.ToUInt64(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets a value indicating whether a save can be performed
        /// </summary>
        public override bool CanPerformSave 
        {
            // Saving is offered only after a change, so an untouched job cannot be saved.
            get { return this.IsDirty; }
        }

        /// <summary>
        /// The get u i entity from lookup
        /// </summary>
        /// <returns>The UI Entity</returns>
        public UIJobLookup GetUIEntityFromLookup()
        {
            // The lookup is built once and cached; later edits to the job do not refresh it.
            if (this.domainObject != null)
            {
                return this.domainObject;
            }

            var lookupService = this.LookupService();

            // With no lookup service the result is null and nothing is cached, so a later call
            // tries again.
            if (lookupService == null)
            {
                return null;
            }

            this.domainObject =
                new UIJobLookup(lookupService.GetJobLookupById(this.BusinessObject.Id));
            return this.domainObject;
        }
        #endregion

        private UIJobLookup domainObject;

        /// <summary>
        /// The extend UI rules.
        /// </summary>
        /// <param name="uiRules">The UI rules.</param>
        /// <returns>
        /// The list of UI rules.
        /// </returns>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            // Base rules come first and are copied into a new list, so a null result from the base
            // is treated as empty.
            uiRules = base.ExtendUIRules(uiRules);
            var rules = uiRules != null ? new List<IUIBusinessRuleDescriptor>(uiRules) : new List<IUIBusinessRuleDescriptor>();

            // PercentCompleted is limited to 2 decimal places by the shared DecimalPrecision rule.
            rules.Add(new UIBusinessRuleDescriptor(
                    this.GetType(),
                    "PercentCompleted",
                    "CommonBusinessRules.DecimalPrecision",
                    "CommonBusinessRules.DecimalPrecision",
                    new List<RuleParameter>
                        {
                            new RuleParameter { Name = "RuleParam", Value = "2" }
                        }));
            return rules;
        }
    }
}

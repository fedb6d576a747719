/*
 * The card context loads card containers by card type, for an existing id or as a new container.
 * Two overrides replace the base save: one returns the service's validation results and saved
 * flag, the other saves without results, and both record the saved card id in SavedCardId. The
 * state on load is a hash of the container. The state on save is that hash, or a fixed marker when
 * the card is new or has card registers. ABN lookups go through an injected validator, and results
 * other than NotChecked are kept in a per-context dictionary guarded by a lock. Employee payroll
 * details are loaded onto the container already held.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.ObjectStateHashing;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.Engines;
using VALNEVIK.Huxley.ApplicationServices.Container.Services;
using VALNEVIK.Huxley.ApplicationServices.Security;
using VALNEVIK.Huxley.ApplicationServices.Security.Domains;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Services.ML.ARL.StandardReport.RF.CardRecords;
using VALNEVIK.Huxley.Services.ML.ARL.StandardReport.Setup;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.API.Resources;
using VALNEVIK.Huxley.UI.Decorators.Usability.Apple.Input.Strategies.KeyGenerationStrategies;
using VALNEVIK.Huxley.UI.Framework.ChangeTracking;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.ExtentConverter;
using VALNEVIK.Huxley.UI.Framework.Reporting;
using VALNEVIK.Huxley.UI.Framework.Sorting;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Framework.Validation.Engines;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Reporting;
using VALNEVIK.Huxley.Utilities.ARLive.ABN;
using VALNEVIK.Huxley.UI.Model.Listener;
using VALNEVIK.Huxley.API.Core.Validation.Bound;
using VALNEVIK.Huxley.Data.Facade;
using VALNEVIK.Huxley.Library.API.Control;
using VALNEVIK.Huxley.UI.Framework.Controls.Helpers;
using Stringhelper = VALNEVIK.Huxley.UI.Framework.Controls.Helpers.StringHelper;
using VALNEVIK.Huxley.UI.API.Utilities;
using VALNEVIK.Huxley.Library.SortingAPI.Domain.Entities;
using VALNEVIK.Huxley.UI.Framework.TaxSorting;
using VALNEVIK.Huxley.Library.TaxSorting.ViewModel;
using VALNEVIK.Huxley.UI.Framework.Services;
using VALNEVIK.Huxley.ApplicationServices.Support;
using VALNEVIK.Huxley.API.Services.Core;
using System.Linq;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.Framework.PreferenceState;
using VALNEVIK.Huxley.API.Services.Core.ListServices;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Card Context
    /// </summary>
    public class CardContext : UIContextBusinessContainer<ICardContainer, ICardContainerService>, ICardContext
    {
        /// <summary>
        /// The validator is set once in the constructor. The one-argument constructor supplies a
        /// new AbnOnLineValidator, while the two-argument constructor accepts any implementation.
        /// </summary>
        private readonly IAbnOnLineValidator _abnOnLineValidator;
        /// <summary>
        /// This is set only by the two process-container overrides, from the id the service
        /// returns.
        /// </summary>
        public int SavedCardId { get; private set; }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CardContext"/> class.
        /// </summary>
        /// <param name="companyFile">The companyFile.</param>
        public CardContext(API.Base.IUICompanyFile companyFile) : this(companyFile, new AbnOnLineValidator())
        {

        }

        /// <summary>
        /// The cache is keyed by the ABN string exactly as passed in, so "1234" and "12 34" are
        /// separate entries. Nothing removes entries for the life of the context.
        /// </summary>
        private readonly Dictionary<string, AbnOnLineInformation> _abnOnLineInfomationCache = new Dictionary<string, AbnOnLineInformation>();
        /// <summary>
        /// Initializes a new instance of the <see cref="CardContext"/> class.
        /// </summary>
        /// <param name="companyFile">The companyFile.</param>
        /// <param name="abnOnLineValidator">The abn online validator</param>
        public CardContext(API.Base.IUICompanyFile companyFile, IAbnOnLineValidator abnOnLineValidator) : base(companyFile)
        {
            _abnOnLineValidator = abnOnLineValidator;
        }
        #endregion

        #region CardRecordCount/Transaction Count

        /// <summary>
        /// This method returns the count of card records based on the list of GUID.
        /// </summary>
        /// <param name="cardUid">List of GUID.</param>
        public Dictionary<string, int> GetCount(List<string> cardUid)
        {
            // The fixed key "CardUID" is sent along with the list, and the service builds the
            // counts.
            return ContainerService.GetCount("CardUID", cardUid);
        }
        #endregion

        #region Public Method and Properties

        /// <summary>
        /// Gets the container object by type.
        /// </summary>
        public ICardContainer GetContainerObjectByType(CardType cardType, int id)
        {
            // The cache state is captured before the lambda. No rules are injected here, unlike
            // the build-items and bank-register loaders.
            var version = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetContainerObjectByType(version, cardType, id), false);
            var container = GetContainerObject();
            if (container != null)
            {
                return container;
            }
            throw new HuxleyUIException(UIExceptionCode.NoRecordsFound);
        }

        public IEmployeePayrollDetails GetEmployeePayrollDetails(int id)
        {
            // No fetch happens here. The payroll details are stored on the container already held,
            // so later reads of that container see them.
            var container = GetContainerObject();
            container.EmployeePayrollDetails = ContainerService.GetEmployeePayrollDetails(id);
            return container.EmployeePayrollDetails;
        }

        public ICardContainer GetNewContainerObject(CardType cardType)
        {
            var version = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetCompositeObjectNewContainerByType(version, cardType), false);
            var container = GetContainerObject();
            if (container != null)
            {
                return container;
            }
            throw new HuxleyUIException(UIExceptionCode.NoRecordsFound);
        }

        #endregion

        #region Protected Methods
        /// <summary>
        /// Gets the empty container.
        /// </summary>
        /// <returns></returns>
        protected override ICardContainer GetEmptyContainer()
        {
            return new CardContainer();
        }

        /// <summary>
        /// The hash taken here is the state the base class records for the container as loaded.
        /// </summary>
        protected override string GetContainerStateOnLoad(ICardContainer container)
        {
            return ObjectStateHashProvider.CalculateHash(container);
        }

        protected override string GetContainerStateOnSave(ICardContainer container)
        {
            // The new-card check runs first, so a new card that also has registers yields
            // "Card.IsNew".
            if (container.Card != null && container.Card.IsNew)
            {
                return "Card.IsNew";
            }

            // Any entry in CardRegisters yields this marker. An empty or null list falls through
            // to the hash.
            if (container.CardRegisters != null && container.CardRegisters.Any())
            {
                return "CardRegisters.Changed";
            }

            // In all other cases the state is the same hash used on load, so it changes only when
            // the container's contents change.
            return ObjectStateHashProvider.CalculateHash(container);
        }

        public AbnOnLineInformation GetAbnOnLineInformation(string abn)
        {
            // The lock spans the lookup, the validator call and the store. Concurrent lookups
            // therefore run one at a time, even for different ABNs. A null abn makes ContainsKey
            // throw ArgumentNullException.
            lock (_abnOnLineInfomationCache)
            {
                if(_abnOnLineInfomationCache.ContainsKey(abn))
                    return _abnOnLineInfomationCache[abn];

                var info = _abnOnLineValidator.GetAbnOnLineInformation(abn);
                // A NotChecked result is returned but not stored, so the next call for the same
                // ABN asks the validator again.
                if (info.Status != AbnOnLineStatus.NotChecked)
                {
                    _abnOnLineInfomationCache[abn] = info; //Only cache meaningful results.
                }
                return info;
            }
        }

        protected override bool ExecuteProcessContainerWithValidation(ICardContainer container, List<IValidationResult> validationResults)
        {
            IEnumerable<IValidationResult> validationResultsInOut;
            int savedCardIDInOut;
            // The service returns the saved flag plus two out values. The validation results are
            // appended to the caller's list, and the saved id goes to SavedCardId.
            var saved = ContainerService.ProcessContainer(container, out validationResultsInOut, out savedCardIDInOut);
            validationResults.AddRange(validationResultsInOut);
            SavedCardId = savedCardIDInOut;
            return saved;
        }

        /// <summary>
        /// This is the save path without validation. Only the saved card id is taken from the
        /// service, and any return value is ignored.
        /// </summary>
        protected override void ExecuteProcessContainer(ICardContainer container)
        {
            var savedCardID = 0;
            ContainerService.ProcessContainer(container, out savedCardID);
            SavedCardId = savedCardID;
        }
        #endregion
    }
}

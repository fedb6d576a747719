/*
 * Lists the error codes a UI model exception carries. The using directive brings in the exception
 * type named in the summary. Only the first code sets a value, and each later one is one more than
 * the code before it.
 */
using VALNEVIK.Huxley.UI.Framework.Exception;

namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// What went wrong in the UI model, carried by <see cref="HuxleyUIException"/>.
    /// </summary>
    public enum UIExceptionCode
    {
        /// <summary>
        /// Counting starts at 1, so no code is 0 and default(UIExceptionCode) names no member.
        /// ContainerCannotGetObject is 2, and the last code, ObjectContainerWasNull, is 35.
        /// Inserting a code partway down renumbers every code after it.
        /// </summary>
        CacheAlreadyExist = 1,
        ContainerCannotGetObject,
        ContainerIsNotFound,
        ContainerObjectIsNull,
        ContainerObjectMissing,
        ContainerServiceMissing,
        ContextTypeIncompatibleWithGivenViewType,
        ContextTypeIsNotAIUIContext,
        ContextTypeMappingNotFound,
        DbFetchDataNotFoundException,
        EmptyContainerMissing,
        ItemNotFound,
        LookupCriticalException,
        LookupObjectNotFoundInContext,
        NoRecordsFound,
        NoRuleForMakingDesiredUIContext,
        ObjectIsNull,
        ObjectNotFound,
        ObjectNotLoaded,
        ObjectStoreError,
        ProcessContainerFailedValidation,
        UIExceptionContainerNull,
        UIPresenterIsUndefinedForCurrentContext,
        UnableToRetrieveContainer,
        BASInformationContainerUpdateMissing,
        DataAccessContainerFailedTogetObject,
        NullItemAndActivity,
        ReferToFrameworkDeveloper,
        HuxleyServiceUnavailable,
        CardIdNotFound,
        LookupSyncSituationError,
        LookupDoesNotExist,
        CannotFindContainerObject,
        MissingSupplierBuyingDetails,
        ObjectContainerWasNull,
    }
}

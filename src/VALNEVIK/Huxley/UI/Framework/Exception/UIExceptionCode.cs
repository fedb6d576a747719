namespace VALNEVIK.Huxley.UI.Framework.Exception
{
    /// <summary>
    /// What went wrong in the UI model, carried by <see cref="HuxleyUIException"/>.
    /// </summary>
    public enum UIExceptionCode
    {
        CacheAlreadyExist = 1,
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
        ObjectNotLoaded,
        ObjectStoreError,
        ProcessContainerFailedValidation,
        UIExceptionContainerNull,
        UIPresenterIsUndefinedForCurrentContext,
        UnableToRetrieveContainer,
    }
}

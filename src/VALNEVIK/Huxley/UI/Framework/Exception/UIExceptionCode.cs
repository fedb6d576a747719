namespace VALNEVIK.Huxley.UI.Framework.Exception
{
    /// <summary>
    /// What went wrong in the UI model, carried by <see cref="HuxleyUIException"/>.
    /// </summary>
    public enum UIExceptionCode
    {
        CacheAlreadyExist = 1,
        ContainerIsNotFound,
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
        NoRuleForMakingDesiredUIContext,
        ObjectNotLoaded,
        ObjectStoreError,
        ProcessContainerFailedValidation,
        UIPresenterIsUndefinedForCurrentContext,
        UnableToRetrieveContainer,
        NullItemAndActivity,
        UIExceptionContainerNull,
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Mapping;

namespace VALNEVIK.Huxley.UI.Framework
{
    /// <summary>
    /// Builds the business rules of the UI model's wrappers ahead of use, so that the first screen
    /// to show a wrapper finds its rules already kept in the context.
    /// </summary>
    public static class UIModelValidationService
    {
        private static readonly Lazy<IList<KeyValuePair<Type, Type>>> WrapperTypes = new Lazy<IList<KeyValuePair<Type, Type>>>(FindWrapperTypes);

        /// <summary>
        /// Builds and keeps in <paramref name="context"/> the rules of each wrapper that has none
        /// kept yet and whose business record has a validating service. Each wrapper builds its
        /// rules as it would on first use; a wrapper that cannot build them without a record is
        /// left to build them then. Stops as soon as <paramref name="cancellationToken"/> is
        /// cancelled.
        /// </summary>
        public static void PreCacheBusinessRules(IUIContext context, CancellationToken cancellationToken)
        {
            var validators = new Dictionary<Type, IValidator>();

            foreach (var wrapper in WrapperTypes.Value)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                var uiObjectType = wrapper.Key;
                if (context.GetObjectRules(uiObjectType) != null)
                {
                    continue;
                }

                var validator = GetValidator(context, wrapper.Value, validators);
                if (validator == null)
                {
                    continue;
                }

                var uiObject = (IUIObject)Activator.CreateInstance(uiObjectType);
                uiObject.SetContext(context);
                uiObject.SetValidator(validator);
                try
                {
                    uiObject.GetObjectRules();
                }
                catch (NullReferenceException)
                {
                    // The wrapper's own rules read its business record, which a wrapper built here
                    // does not have. Nothing was kept, so its rules are built on first use instead.
                }
                finally
                {
                    uiObject.SetContext(null);
                }
            }
        }

        // The validating service of a business record type is the record service for that type.
        private static IValidator GetValidator(IUIContext context, Type businessObjectType, IDictionary<Type, IValidator> validators)
        {
            IValidator validator;
            if (validators.TryGetValue(businessObjectType, out validator))
            {
                return validator;
            }

            var serviceType = typeof(IBusinessObjectService<>).Assembly.GetTypes()
                .FirstOrDefault(x => x.IsInterface && x.GetInterfaces().Any(i => i.IsGenericType
                    && i.GetGenericTypeDefinition() == typeof(IBusinessObjectService<>)
                    && i.GetGenericArguments()[0] == businessObjectType));

            validator = serviceType == null ? null : context.CreateService(serviceType) as IValidator;
            validators[businessObjectType] = validator;
            return validator;
        }

        // Concrete wrappers that can be built without arguments, each with the business record type
        // it wraps (the last IUIObject<T> it implements).
        private static IList<KeyValuePair<Type, Type>> FindWrapperTypes()
        {
            var result = new List<KeyValuePair<Type, Type>>();
            foreach (var type in typeof(UIModelValidationService).Assembly.GetTypes())
            {
                if (!type.IsClass || type.IsAbstract || type.ContainsGenericParameters || type.GetConstructor(Type.EmptyTypes) == null)
                {
                    continue;
                }

                var businessObjectType = UIModelProperty.GetBusinessObjectType(type);
                if (businessObjectType != null)
                {
                    result.Add(new KeyValuePair<Type, Type>(type, businessObjectType));
                }
            }

            return result;
        }
    }
}

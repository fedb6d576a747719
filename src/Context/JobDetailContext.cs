/*
 * Context for job details. It loads a job container by id and, on success, converts the
 * container's job validation rule into UI rules registered for the UIJob type. The steps run in a
 * fixed order: fetch, null check, rule injection, return. Callers therefore receive a container
 * whose rules are already in place. A null container raises HuxleyUIException with
 * UIExceptionContainerNull, and no rules are set.
 */
using VALNEVIK.Huxley.API.Const;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.DataMapper;
using VALNEVIK.Huxley.API.Entities.Enums;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.ObjectStateHashing;
using VALNEVIK.Huxley.ApplicationServices.APIManagers.Interfaces;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Containers.Interfaces;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Const;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Spoofing;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Event;
using VALNEVIK.Huxley.UI.Model.Facades.EventResult;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades.Items;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.Line;
namespace VALNEVIK.Huxley.UI.Model.Context
{
        /// <summary>
        ///     Context class for job detail.
        /// </summary>
        public class JobDetailContext : UIContextBusinessContainer<IJobDetailContainer, IJobDetailContainerService>
        {
            /// <summary>
            ///     initialise context
            /// </summary>
            /// <param name="companyFile"></param>
            public JobDetailContext(IUICompanyFile companyFile) : base(
                companyFile
            )
            {
            }

            /// <summary>
            /// Supplies the base class with a fresh, empty JobDetailContainer on each call.
            /// </summary>
            protected override IJobDetailContainer GetEmptyContainer()
            {
                return new JobDetailContainer();
            }

            /// <summary>
            /// Reads JobValidationRule without checking the container for null. Its only caller
            /// here invokes it after that caller's own null test.
            /// </summary>
            private void InjectBussinessRules(IJobDetailContainer container) 
            {
                // Registration is keyed by typeof(UIJob), and ConvertBusRulesToUIRules receives
                // the same type as its target.
                SetObjectRules(typeof (UIJob), UIRuleConversion.ConvertBusRulesToUIRules(typeof (UIJob), container.JobValidationRule));
            }

            /// <summary>
            /// Gets the job container object by id.
            /// </summary>
            /// <param name="id">The job id.</param>
            /// <returns></returns>
            /// <exception cref="HuxleyUIException">
            /// Container cannot be null.
            /// </exception>
            public IJobDetailContainer GetJobContainerObjectById(int id)
            {
                // The cache state is taken before the fetch and captured by the lambda.
                var _cacheState = GetCacheState();
                InvokeContainerGet(() => ContainerService.GetCompositeObjectById(_cacheState, id));
                if (GetContainerObject() != null)
                {
                    // Rules are injected before returning, so each successful load sets the UIJob
                    // rules from the container just fetched.
                    InjectBussinessRules(GetContainerObject());
                    return GetContainerObject();
                }
                throw new HuxleyUIException(UIExceptionCode.UIExceptionContainerNull);
            }
        }
    }

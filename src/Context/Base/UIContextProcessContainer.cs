using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.EventArgs;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.UI.Model.Context.Base
{
    /// <summary>
    /// Adds the save workflow. The container is rebuilt empty, screens fill it through events, it
    /// is processed by the service, and success is reported.
    /// </summary>
    public class UIContextProcessContainer<TContainerType, TContainerService> : UIContextContainer<TContainerType, TContainerService>, IUIContainerProcessContext<TContainerType>
        where TContainerType : class, Huxley.API.Core.IObjectContainer
        where TContainerService : class, IObjectContainerProcessService<TContainerType>
    {
        public UIContextProcessContainer(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        public UIContextProcessContainer(IUIContext context) : base(context)
        {
        }

        #region Process
        public SaveResult ProcessContainerObject()
        {
            // Calls made while a process is already running return null instead of a result, so
            // callers must allow for a null result.
            if (_beingProcessed)
            {
                return null;
            }

            SaveResult saveResult;

            try
            {
                _beingProcessed = true;

                // Any HuxleyUIException raised here or in the update propagates, and the finally
                // block still clears the busy flag.
                PrepareContainerForUpdate();

                saveResult = InvokeContainerUpdate();

                MessageProcessingSuccess(saveResult);

            }
            finally
            {
                _beingProcessed = false;
            }

            return saveResult;
        }

        private bool _beingProcessed;

        // reconstruct the container including user input through callbacks
        private void PrepareContainerForUpdate()
        {
            // must force the first getter to return a hard reset, preventing inheritance of future edits into the incoming container.
            InvokeContainerSet(() =>
            {
                // The reset happens inside the set lock, so a concurrent getter cannot reload the
                // old container between the reset and the replacement.
                ResetContainer();
                var container = GetEmptyContainer();

                if (container == null)
                {
                    // The base implementation returns null, so each subclass that processes
                    // containers must override GetEmptyContainer.
                    throw new HuxleyUIException(UIExceptionCode.EmptyContainerMissing);
                }
                return container;
            });

            InvokeSetContainerContents();
        }

        // overridable with a default function creating the expected container class with an empty constructor
        protected virtual TContainerType GetEmptyContainer()
        {
            return default(TContainerType);
        }


        #region step 1 - set container contents

        // this callback occurs once per container lifetime
        // contents are injected based on container type hosted
        public event SetContainerContentsDelgate SetContainerContents;

        private void InvokeSetContainerContents()
        {
            if (SetContainerContents == null) { return; }
            // After the prepare step the container is the fresh empty one, so this getter returns
            // it without reloading.
            if (!HasLoadedContainer()) { return; }

            var args = new SetContainerContentsArgs(GetContainerObject());

            SetContainerContents(args);

            // If a handler sets Proceed to false, the validation messages throw and the save is
            // stopped.
            if (!args.ValidationResults.Any()) { return; }
            InvokeProcessValidationMessages(args.ValidationResults);
        }

        #endregion

        #region step 2 - save the loaded container

        private SaveResult InvokeContainerUpdate()
        {
            if (!HasLoadedContainer()) { return null; }
            SaveResult result = new SaveResult();
            var validationResults = new List<IValidationResult>();
            var container = GetContainerObject();

            // A matching identity means the container was never replaced since load, so nothing is
            // saved and HasBeenEdited is false.
            if (GetContainerStateOnSave(container) == OnLoadState)
            {
                result.HasBeenEdited = false;
                return result;
            }

            // Run through the application layer first
            
            if (!ExecuteProcessContainerWithValidation(container, validationResults))
            {
                var validationMessages = ModelUtils.ConvertIResultToUIResult(validationResults, this, out var hasEditableErrors);

                InvokeProcessValidationMessages(validationMessages);
                ExecuteProcessContainer(container);
            }

            return result;
        }

        protected virtual bool ExecuteProcessContainerWithValidation(TContainerType container, List<IValidationResult> validationResults )
        {
            var processResult = ContainerService.ProcessContainer(container, out var warnings);
            validationResults.AddRange(warnings);
            return processResult;
        }

        protected virtual void ExecuteProcessContainer(TContainerType container)
        {
            ContainerService.ProcessContainer(container);
        }



        #region validation messages

        // this callback can occur several times per container lifetime, 
        // for    any container modifier, such as aggregates and lolvech.
        // and    any applicationservices call to externals, such as gateway
        // thus   the host must be able to inspect the messages for the origin hint.
        public event ProcessValidationMessageDelegate ProcessValidationMessages;

        private void InvokeProcessValidationMessages(IEnumerable<IUIValidationResult> validationMessages)
        {
            if (ProcessValidationMessages == null)
            {
                return;
            }

            // An empty message list never raises the event, so Proceed cannot block the save in
            // that case.
            if (!validationMessages.Any())
            {
                return;
            }

            UIProcessValidationMessageArgs args = new UIProcessValidationMessageArgs(validationMessages);
            ProcessValidationMessages(args);

            if (!args.Proceed)
            {
                throw new HuxleyUIException(UIExceptionCode.ProcessContainerFailedValidation);
            }

        }
        #endregion

        #region step 3 - message the caller that the process was a success

        private void MessageProcessingSuccess(SaveResult saveResult)
        {
            if (ProcessContainerSuccess == null)
            {
                return;
            }
            // HasBeenEdited is false only on the unchanged-state path. Otherwise the new
            // SaveResult's default value is used.
            NotificationArgs args = new NotificationArgs
            {
                EntityChanged = saveResult.HasBeenEdited,
            };
            ProcessContainerSuccess(args);           
            


        }
        // this callback can occur many times per container lifetime, leave the management of the event to host
        // application agnostic event -- any knowledge companyfile or questions as to why not trigger on objects reloaded are expected
        // this event is not equivalent to "entity changed" , everything was a success, the user made no changes, 
        // but we need to know the operation was complete to continue operation of a workflow
        public event ProcessContainerSuccessDelegate ProcessContainerSuccess;
        #endregion

        #endregion

        #endregion

        #region clean up
        protected override void Cleanup()
        {
            base.Cleanup();
            // Handlers are dropped so the context no longer keeps subscribers alive.
            // ProcessContainerSuccess is not cleared here.
            ProcessValidationMessages = null;
            SetContainerContents = null;
        }
        #endregion
    }
}

/*
 * Tracks whether object validation is enabled, suspended or disabled, and raises
 * OnValidationStatusChanged on every real change. Each setter returns early when the state is
 * already current, so repeated calls raise no event. CreateValidationStatusScope switches state
 * and returns a scope whose Dispose restores the state that held before the switch. Disposing the
 * context detaches all event handlers.
 */
using System;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.Model.Facades
{
    
    public class UIValidationContext : IUIValidationContext, IDisposable
    {
        public ObjectValidationState ValidationStatus { get; private set; }

        public void ResumeObjectValidation()
        {
            if (ValidationStatus == ObjectValidationState.Enabled) return;
            ValidationStatus = ObjectValidationState.Enabled;
            InvokeOnObjectValidationStatusChanged();
        }

        private void InvokeOnObjectValidationStatusChanged()
        {
            if (OnValidationStatusChanged == null) return;
            OnValidationStatusChanged(this, new EventArgs());
        }

        public event EventHandler OnValidationStatusChanged;

        public void SuspendObjectValidation()
        {
            if (ValidationStatus == ObjectValidationState.Suspended) return;
            ValidationStatus = ObjectValidationState.Suspended;
            InvokeOnObjectValidationStatusChanged();
        }

        public void DisableObjectValidation()
        {
            if (ValidationStatus == ObjectValidationState.Disabled) return;
            ValidationStatus = ObjectValidationState.Disabled;
            InvokeOnObjectValidationStatusChanged();
        }

        public IDisposable CreateValidationStatusScope(ObjectValidationState validationState)
        {
            // The current state is captured before switching, so disposing the scope returns to
            // it. Nested scopes unwind correctly when they are disposed in reverse order.
            var scope = new ValidationStatusScope(this, ValidationStatus);
            // A value outside the three known states changes nothing, but the returned scope still
            // restores the captured state when disposed.
            switch (validationState)
            {
                case ObjectValidationState.Enabled:
                    ResumeObjectValidation();
                    break;
                case ObjectValidationState.Disabled:
                    DisableObjectValidation();
                    break;
                case ObjectValidationState.Suspended:
                    SuspendObjectValidation();
                    break;
            }
            return scope;
        }

        private class ValidationStatusScope : IDisposable
        {
            private readonly UIValidationContext _context;
            private readonly ObjectValidationState _previousValidationStatus;

            public ValidationStatusScope(UIValidationContext context, ObjectValidationState previousValidationStatus)
            {
                if (context == null) throw new ArgumentNullException("context");
                _context = context;
                _previousValidationStatus = previousValidationStatus;
            }
            
            public void Dispose()
            {
                switch (_previousValidationStatus)
                {
                    case ObjectValidationState.Enabled:
                        _context.ResumeObjectValidation();
                        break;
                    case ObjectValidationState.Suspended:
                        _context.SuspendObjectValidation();
                        break;
                    case ObjectValidationState.Disabled:
                        _context.DisableObjectValidation();
                        break;
                }
            }
        }

        public void Dispose()
        {
            // Drops all subscribers so the context no longer keeps handlers alive; state changes
            // after this raise no event.
            OnValidationStatusChanged = null;
        }
    }
}

/*
 * Builds on the plain container context for ISingleTouchPayrollContainer rather than a business
 * context, adding a handler for an onboarding outcome, a token-taking send of all pay events, and
 * a readiness check.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface ISingleTouchPayrollLandingContext : IUIContainerContext<ISingleTouchPayrollContainer>
    {
        void ProcessStpOnboardingResult(bool isOnboardingSuccessful);
        ISendAllPayEventsContainerResult SendAllPayEvents(string authToken);
        IEnumerable<IValidationResult> DoReadinessCheck();
    }
}

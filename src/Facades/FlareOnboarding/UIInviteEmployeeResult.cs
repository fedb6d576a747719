/*
 * Result of the invite window: why it closed and the employee details involved.
 */
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.UI.Model.Facades.FlareOnboarding
{
    public class UIInviteEmployeeResult
    {
        public FlareActionOnOnboardingWindowClosed Reason { get; set; }

        public IEmployeeSelfOnboardingDetails Employee { get; set; }
    }
}

/*
 * Carries the onboarding details from the review dialog and whether they were sent.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.FlareOnboarding
{
    public class EmployeeReviewCompleteDialogResult
    {
        public UIEmployeeSelfOnboardingDetails OnboardingDetails { get; set; }
        public bool HasSent { get; set; }
    }
}

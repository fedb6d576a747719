/*
 * Plain data object behind the self-onboarding UI wrapper: a nullable employee id, name and
 * contact details, invitation, email-validation and benefit flags, and employment basis and
 * category.
 */
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.UI.Model.Facades.FlareOnboarding
{
    public class EmployeeSelfOnboardingDetails : IEmployeeSelfOnboardingDetails
    {
        public int? EmployeeId { get; set; }
        public string FirstName { get; set; }
        public string FamilyName { get; set; }
        public string EmailAddress { get; set; }
        public string MobilePhone { get; set; }
        public bool InvitationEmployeeEnabled { get; set; }
        public bool IsEmailValidationNeeded { get; set; }
        public bool IsBenefitEnabled { get; set; }
        public StpEmploymentBasis EmploymentBasis { get; set; }
        public EmploymentCategory EmploymentCategory { get; set; }
    }
}

/*
 * Declares the details for an employee invited to onboard themselves: an optional id, name and
 * contact fields, invitation and benefit switches, employment basis and category, and an
 * email-validation flag.
 */
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.UI.Model.Facades.FlareOnboarding
{
    public interface IEmployeeSelfOnboardingDetails
    {
        /// <summary>
        /// Nullable, so the details can be held without an employee id.
        /// </summary>
        int? EmployeeId { get; set; }
        string FirstName { get; set; }
        string FamilyName { get; set; }
        string EmailAddress { get; set; }
        string MobilePhone { get; set; }
        bool InvitationEmployeeEnabled { get; set; }
        bool IsBenefitEnabled { get; set; }
        StpEmploymentBasis EmploymentBasis { get; set; }
        EmploymentCategory EmploymentCategory { get; set; }
        bool IsEmailValidationNeeded { get; set; }
    }
}

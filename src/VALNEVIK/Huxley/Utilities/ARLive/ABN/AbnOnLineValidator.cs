using System.Linq;

namespace VALNEVIK.Huxley.Utilities.ARLive.ABN
{
    /// <summary>
    /// Checks a business number's form and check digits here; a well-formed number would be asked
    /// of the online register, which this program cannot reach, so that request fails.
    /// </summary>
    public class AbnOnLineValidator : IAbnOnLineValidator
    {
        private static readonly int[] Weights = { 10, 1, 3, 5, 7, 9, 11, 13, 15, 17, 19 };

        public AbnOnLineInformation GetAbnOnLineInformation(string abn)
        {
            var digits = new string((abn ?? string.Empty).Where(c => !char.IsWhiteSpace(c)).ToArray());
            if (digits.Length != 11 || !digits.All(char.IsDigit))
            {
                return new AbnOnLineInformation(abn, AbnOnLineStatus.Invalid);
            }

            // The first digit less one, then each digit by its weight: a valid number sums to a
            // multiple of 89.
            var sum = 0;
            for (var i = 0; i < 11; i++)
            {
                sum += ((digits[i] - '0') - (i == 0 ? 1 : 0)) * Weights[i];
            }
            if (sum % 89 != 0)
            {
                return new AbnOnLineInformation(abn, AbnOnLineStatus.Invalid);
            }

            return new AbnOnLineInformation(abn, AbnOnLineStatus.RequestFailed);
namespace VALNEVIK.Huxley.Utilities.ARLive.ABN
{
    /// <summary>
    /// Online-service stand-in: the business number register is not reached from here, so every
    /// number comes back not checked.
    /// </summary>
    public class AbnOnLineValidator : IAbnOnLineValidator
    {
        public AbnOnLineInformation GetAbnOnLineInformation(string abn)
        {
            return new AbnOnLineInformation { Status = AbnOnLineStatus.NotChecked };
        }
    }
}

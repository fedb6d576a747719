namespace VALNEVIK.Huxley.Utilities
{
    /// <summary>
    /// Payroll figures the screens work out.
    /// </summary>
    public static class PayrollUtility
    {
        /// <summary>
        /// How many pays a year a pay frequency gives, by its number: 1 weekly, 2 fortnightly,
        /// 3 twice a month, 4 monthly; any other number pays once a year.
        /// </summary>
        public static decimal NumberOfPaysPerYear(int payFrequency)
        {
            switch (payFrequency)
            {
                case 1:
                    return 52m;
                case 2:
                    return 26m;
                case 3:
                    return 24m;
                case 4:
                    return 12m;
                default:
                    return 1m;
            }
        }

        /// <summary>
        /// The payroll year a back-filled history starts in, as shown beside it: "2023/2024" for
        /// payroll year 2024; empty when there is none.
        /// </summary>
        public static string GenerateBackFillYearText(int? backFillYear)
        {
            if (!backFillYear.HasValue || backFillYear.Value <= 0)
            {
                return string.Empty;
            }
            return string.Format("{0}/{1}", backFillYear.Value - 1, backFillYear.Value);
        }
    }
}

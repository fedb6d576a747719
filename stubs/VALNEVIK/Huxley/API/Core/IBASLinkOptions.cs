// Business-layer stand-in.
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.API.Core
{
    public interface IBASLinkOptions : IBusinessObject
    {
        double GSTFreeSalesRate { get; set; }
        double GSTFreePurchasesRate { get; set; }
        decimal GSTInstalmentAmount { get; set; }
        decimal PAYGInstalmentAmount { get; set; }
        double PAYGInstalmentRate { get; set; }
        decimal FBTInstalmentAmount { get; set; }
        bool ShowWarningDialogBox { get; set; }
        bool IsSimplifiedAccountingMethod { get; set; }
        bool Is13PeriodUsed { get; set; }
        bool HasFBTObligations { get; set; }
        bool IsClaimFuelTaxCredits { get; set; }
        BASGSTOption GSTOption { get; set; }
        BASCalcMethod GSTCalcMethod { get; set; }
        BASAccountingBasis GSTAccountingBasis { get; set; }
        BASGSTReportinFreq GSTReportingFreq { get; set; }
        BASPAYGWithholdingFreq PAYGWithholdingFreq { get; set; }
        BASPAYGInstallmentRepFreq PAYGInstallmentRepFreq { get; set; }
        BASAccountingBasis PAYGInstalmentAccountingBasis { get; set; }
        BASPAYGInstalmentOption PAYGInstalmentOption { get; set; }
        short ReportingYear { get; set; }
        short ReportingMonth { get; set; }
    }
}

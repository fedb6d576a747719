using System;
using System.Linq;

using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Core;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
    /// <summary>
    /// This is used for displaying BAS calculations to clients.
    /// </summary>
    public class UIBASLinkOptions : UIObject<IBASLinkOptions>
    {
        #region Contructors

        /// <summary>
        /// This is the default contructor.
        /// </summary>
        public UIBASLinkOptions(VALNEVIK.Huxley.API.Core.IBASLinkOptions options)
            : base(options)
        {
        }
        #endregion

        #region Public Properties

        /// <summary>
        ///  Gets and Sets the Branch's Company GSTFreeSalesRate.
        /// </summary>
        [VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("GSTFreeSalesRate")]
        public Double GSTFreeSalesRate
        {
            // Each property reads and writes the wrapped business object directly and keeps no
            // copy here, so a value set through this facade is seen at once by anything else
            // holding the same object, and the reverse.
            get { return BusinessObject.GSTFreeSalesRate; }
            set { BusinessObject.GSTFreeSalesRate = value; }
        }

        /// <summary>
        ///  Gets and Sets the Branch's Company GSTFreePurchasesRate.
        /// </summary>
        [VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("GSTFreePurchasesRate")]
        public Double GSTFreePurchasesRate
        {
            get { return BusinessObject.GSTFreePurchasesRate; }
            set { BusinessObject.GSTFreePurchasesRate = value; }
        }

        /// <summary>
        ///  Gets and Sets the Branch's Company GSTInstalmentAmount.
        /// </summary>
        [VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("GSTInstalmentAmount")]
        public Decimal GSTInstalmentAmount
        {
            get { return BusinessObject.GSTInstalmentAmount; }
            set { BusinessObject.GSTInstalmentAmount = value; }
        }

        /// <summary>
        ///  Gets and Sets the Branch's Company PAYGInstalmentAmount.
        /// </summary>
        [VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("PAYGInstalmentAmount")]
        public Decimal PAYGInstalmentAmount
        {
            get { return BusinessObject.PAYGInstalmentAmount; }
            set { BusinessObject.PAYGInstalmentAmount = value; }
        }

        /// <summary>
        ///  Gets and Sets the Branch's Company PAYGInstalmentRate.
        /// </summary>
        [VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("PAYGInstalmentRate")]
        public Double PAYGInstalmentRate
        {
            get { return BusinessObject.PAYGInstalmentRate; }
            set { BusinessObject.PAYGInstalmentRate = value; }
        }

       /// <summary>
        ///  Gets and Sets the Branch's Company FBTInstalmentAmount.
        /// </summary>
        [VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("FBTInstalmentAmount")]
        public Decimal FBTInstalmentAmount
        {
            get { return BusinessObject.FBTInstalmentAmount; }
            set { BusinessObject.FBTInstalmentAmount = value; }
        }

        /// <summary>
        ///  Gets and Sets the Branch's Company ShowWarningDialogBox.
        /// </summary>
        [VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("ShowWarningDialogBox")]
        public Boolean ShowWarningDialogBox
        {
            get { return BusinessObject.ShowWarningDialogBox; }
            set { BusinessObject.ShowWarningDialogBox = value; }
        }
        
        /// <summary>
        ///  Gets and Sets the Branch's Company IsSimplifiedAccountingMethod.
        /// </summary>
        [VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("IsSimplifiedAccountingMethod")]
        public Boolean IsSimplifiedAccountingMethod
        {
            get { return BusinessObject.IsSimplifiedAccountingMethod; }
            set { BusinessObject.IsSimplifiedAccountingMethod = value; }
        }
 
         /// <summary>
        ///  Gets and Sets the Branch's Company Is13PeriodUsed.
        /// </summary>
        [VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("Is13PeriodUsed")]
        public Boolean Is13PeriodUsed
        {
            // The getter and setter go straight to the business object; this facade adds no check
            // that 13 periods fits the reporting year or month.
            get { return BusinessObject.Is13PeriodUsed ; }
            set { BusinessObject.Is13PeriodUsed  = value; }
        }
        
        /// <summary>
        ///  Gets and Sets the Branch's Company HasFBTObligations.
        /// </summary>
        [VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("HasFBTObligations")]
        public Boolean HasFBTObligations
        {
            get { return BusinessObject.HasFBTObligations; }
            set { BusinessObject.HasFBTObligations = value; }
        }
  
        /// <summary>
        ///  Gets and Sets the Branch's Company IsClaimFuelTaxCredits.
        /// </summary>
        [VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("IsClaimFuelTaxCredits")]
        public Boolean IsClaimFuelTaxCredits
        {
            get { return BusinessObject.IsClaimFuelTaxCredits; }
            set { BusinessObject.IsClaimFuelTaxCredits = value; }
        }

        /// <summary>
        ///  Gets and Sets the Branch's Company GSTOption.
        /// </summary>
        [VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("GSTOption")]
        public BASGSTOption GSTOption
        {
            // Assigning this property does not look at GSTReportingFreq, so a non-normal option
            // set here after a non-Monthly frequency stays in place until the frequency next
            // changes away from Monthly.
            get { return BusinessObject.GSTOption; }
            set { BusinessObject.GSTOption = value; }
        }

        /// <summary>
        ///  Gets and Sets the Branch's Company GSTCalcMethod.
        /// </summary>
        [VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("GSTCalcMethod")]
        public BASCalcMethod GSTCalcMethod
        {
            get { return BusinessObject.GSTCalcMethod; }
            set { BusinessObject.GSTCalcMethod = value; }
        }

        /// <summary>
        ///  Gets and Sets the Branch's Company GSTAccountingBasis.
        /// </summary>
        [VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("GSTAccountingBasis")]
        public BASAccountingBasis GSTAccountingBasis
        {
            get { return BusinessObject.GSTAccountingBasis; }
            set { BusinessObject.GSTAccountingBasis = value; }
        }

        /// <summary>
        ///  Gets and Sets the Branch's Company GSTReportingFreq.
        /// </summary>
        [VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("GSTReportingFreq")]
        public BASGSTReportinFreq GSTReportingFreq
        {
            get { return BusinessObject.GSTReportingFreq; }
            set
            {
                // The old value has to be read before the business object is written, or the
                // change test below would compare the new value with itself and never reset the
                // GST option.
                BASGSTReportinFreq oldValue = GSTReportingFreq;
                // The new frequency is stored first, so when the GSTOption setter runs it already
                // sees the new frequency on the business object.
                BusinessObject.GSTReportingFreq = value;
                // Leaving Monthly for any other frequency forces GSTOption back to
                // NormalCalculation; moving to Monthly, or assigning the same frequency again,
                // keeps whatever option the user had set. For example, Monthly to Quarterly resets
                // the option, while Quarterly to Quarterly leaves it alone.
                if ((oldValue != value) && (value != BASGSTReportinFreq.Monthly))
                    this.GSTOption = BASGSTOption.NormalCalculation;
                //make GST option to Normal when user change from Monthly to Quar/Half
            }
        }

        /// <summary>
        ///  Gets and Sets the Branch's Company PAYGWithholdingFreq.
        /// </summary>
        [VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("PAYGWithholdingFreq")]
        public BASPAYGWithholdingFreq PAYGWithholdingFreq
        {
            get { return BusinessObject.PAYGWithholdingFreq; }
            set { BusinessObject.PAYGWithholdingFreq = value; }
        }

        /// <summary>
        ///  Gets and Sets the Branch's Company PAYGInstallmentRepFreq.
        /// </summary>
        [VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("PAYGInstallmentRepFreq")]
        public BASPAYGInstallmentRepFreq PAYGInstallmentRepFreq
        {
            get { return BusinessObject.PAYGInstallmentRepFreq; }
            set { BusinessObject.PAYGInstallmentRepFreq = value; }
        }

        /// <summary>
        ///  Gets and Sets the Branch's Company PAYGInstalmentAccountingBasis.
        /// </summary>
        [VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("PAYGInstalmentAccountingBasis")]
        public BASAccountingBasis PAYGInstalmentAccountingBasis
        {
            get { return BusinessObject.PAYGInstalmentAccountingBasis; }
            set { BusinessObject.PAYGInstalmentAccountingBasis = value; }
        }

        /// <summary>
        ///  Gets and Sets the Branch's Company PAYGInstalmentOption.
        /// </summary>
        [VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("PAYGInstalmentOption")]
        public BASPAYGInstalmentOption PAYGInstalmentOption
        {
            get { return BusinessObject.PAYGInstalmentOption; }
            set { BusinessObject.PAYGInstalmentOption = value; }
        }

        /// <summary>
        ///  Gets and Sets the Branch's Company ReportingYear.
        /// </summary>
        [VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("ReportingYear")]
        public Int16  ReportingYear
        {
            // ReportingYear and ReportingMonth are passed through as they come; no range check on
            // the month is made here.
            get { return BusinessObject.ReportingYear; }
            set { BusinessObject.ReportingYear = value; }
        }

        /// <summary>
        ///  Gets and Sets the Branch's Company ReportingMonth.
        /// </summary>
        [VALNEVIK.Huxley.UI.API.Base.BusinessEntityPropertyMappingAttribute("ReportingMonth")]
        public Int16  ReportingMonth
        {
            get { return BusinessObject.ReportingMonth; }
            set { BusinessObject.ReportingMonth = value; }
        }
       
        #endregion
    }
}

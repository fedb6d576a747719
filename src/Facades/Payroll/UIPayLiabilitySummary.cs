/*
 * Presents an IPayLiabilitySummary business object to the UI as a read-only row: each data
 * property reads straight through BusinessObject on every access, with no caching and no setters.
 * Only Checked and ReadOnly are held on the facade itself, so the selection state is kept apart
 * from the wrapped summary.
 */
#region Namespaces

using System;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

#endregion

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{
    public class UIPayLiabilitySummary : UIObject<IPayLiabilitySummary>, IUICheckable
    {
        #region Constructor

        public UIPayLiabilitySummary(IPayLiabilitySummary payLiabilitySummary) : base(payLiabilitySummary)
        {
        }

        #endregion

        public int Id
        {
            get { return BusinessObject.Id; }
        }

        public string PayrollCategoryName
        {
            get { return BusinessObject.PayrollCategoryName; }
        }

        public string EmployeeName
        {
            get { return BusinessObject.EmployeeName; }
        }

        public string SuperannuationFundName
        {
            get { return BusinessObject.SuperannuationFundName; }
        }

        public decimal Amount
        {
            get { return BusinessObject.Amount; }
        }

        public int CardId
        {
            get { return BusinessObject.CardId; }
        }

        public int PayrollCategoryId
        {
            get { return BusinessObject.PayrollCategoryId; }
        }

        public PayLiabilityType LiabilityType
        {
            get { return BusinessObject.LiabilityType; }
        }

        public SuperannuationType SuperannuationType
        {
            get { return BusinessObject.SuperannuationType; }
        }

        public DateTime DateOccurred
        {
            get { return BusinessObject.DateOccurred; }
        }

        /// <summary>
        /// Plain auto-properties with no change notification; they start false because the
        /// constructor does not set them.
        /// </summary>
        public bool Checked { get; set; }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// Returns the wrapped summary's Id as the identity; since an int is converted to int?, the
        /// result is never null.
        /// </summary>
        public override int? GetIdentity()
        {
            return Id;
        }
    }
}

/*
 * Exposes an import-assist sale summary to the UI through read-only pass-through properties, plus
 * two editable working values. CurrentBalanceDue and CurrentStatus start from the entity's values
 * on first read, after which reads and assignments use only this wrapper, so editing them never
 * changes BalanceDue or Status on the entity.
 */
using System;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities.MPS.ImportAssist;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.MPS.ImportAssist
{
    public class UIImportAssistSaleSummary : UIObject<IImportAssistSaleSummary>
    {
        #region Constructors

        public UIImportAssistSaleSummary(IImportAssistSaleSummary importAssistSaleSummary)
            : base(importAssistSaleSummary)
        {
        }

        #endregion

        #region Public Properties

        public int Id => BusinessObject.Id;

        public decimal Amount => BusinessObject.Amount;

        public decimal BalanceDue => BusinessObject.BalanceDue;

        public DateTime DateOccurred => BusinessObject.DateOccurred;

        public int? CardId => BusinessObject.CardId;

        public int? CategoryId => BusinessObject.CategoryId;

        public string EventId => BusinessObject.EventId;

        public string Memo => BusinessObject.Memo;

        public string CustomerName => BusinessObject.CustomerName;

        public SaleRegisterStatus Status => BusinessObject.Status;

        public SaleRegisterType SaleType => BusinessObject.SaleType;

        /// <summary>
        /// Null means the value has been neither read nor assigned yet.
        /// </summary>
        private decimal? _currentBalanceDue;

        public decimal CurrentBalanceDue
        {
            // The first read copies BalanceDue from the entity into the cache; later reads return
            // the cache, and assigning before any read skips the entity value entirely.
            get => _currentBalanceDue ?? (_currentBalanceDue = BusinessObject.BalanceDue).Value;
            set => _currentBalanceDue = value;
        }

        private SaleRegisterStatus? _currentStatus;

        public SaleRegisterStatus CurrentStatus
        {
            // Same pattern as CurrentBalanceDue: the first read is seeded from
            // BusinessObject.Status, and assignments change only this wrapper.
            get => _currentStatus ?? (_currentStatus = BusinessObject.Status).Value;
            set => _currentStatus = value;
        }

        #endregion
    }
}

namespace VALNEVIK.Huxley.UI.Model.Facades.AccountRegisters
{
    using System.Collections.Generic;
    using System.Linq;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Interfaces;
    using VALNEVIK.Huxley.Utilities;

    /// <summary>
    ///     The ui account registers profit and loss manager.
    /// </summary>
    public class UIAccountRegistersProfitAndLossManager : UIAccountRegisterManager
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="UIAccountRegistersProfitAndLossManager" /> class.
        /// </summary>
        /// <param name="context">
        /// The context.
        /// </param>
        /// <param name="registerStorages">
        ///     The register storages.
        /// </param>
        /// <param name="preConversionSeriesOpeningBalance">
        /// The pre Conversion Series Opening Balance.
        /// </param>
        /// <param name="accountOpeningBalance">
        /// The account Opening Balance.
        /// </param>
        public UIAccountRegistersProfitAndLossManager(
            IUIContext context,
            IEnumerable<IUIAccountRegisterStorage> registerStorages,
            decimal preConversionSeriesOpeningBalance,
            decimal accountOpeningBalance)
            : base(context, registerStorages, preConversionSeriesOpeningBalance, accountOpeningBalance, decimal.Zero)
        {
        }

        /// <summary>
        ///     The construct ui account register.
        /// </summary>
        /// <param name="context">
        ///     The context.
        /// </param>
        /// <param name="registerStorages">
        ///     The register storages.
        /// </param>
        protected override void ConstructUIAccountRegisters(
            IUIContext context,
            IEnumerable<IUIAccountRegisterStorage> registerStorages)
        {
            registerStorages.ForEach(
                t =>
                    {
                        // Editability of each register is fixed here from its year and month when
                        // it is built.
                        this._uiRegisters.Add(new UIAccountRegister(
                            context,
                            this,
                            t,
                            this.IsRegisterEditable(t.Year, t.Month)));
                        return;
                    });

            // The series opening balance is derived once all registers exist, so the sum sees
            // every period.
            this.RecalculateOpeningBalance(this.AccountOpeningBalance);
        }

        public override void SetOpeningBalance(decimal openingBalance)
        {
            // The stored value is the closing balance the user wants; the series opening balance
            // is derived from it below.
            this.AccountOpeningBalance = openingBalance;
            this.RecalculateOpeningBalance(this.AccountOpeningBalance);
        }

        /// <summary>
        ///     Recalculates the opening balance based on previous adjustments so that the closing balance
        ///     is the amount entered. Does not calculate if there have been no adjustments made (so the closing balance
        ///     doesn't change).
        /// </summary>
        /// <param name="newOpeningBalance">The new opening balance to be recalculated for.</param>
        private void RecalculateOpeningBalance(decimal newOpeningBalance)
        {
            var uiAccountRegisters = new List<UIAccountRegister>();
            // With no adjustable register the list stays empty, so the series opening balance
            // equals the new value unchanged.
            UIAccountRegister lastRegister = this.GetLastAdjustableRegister();

            if (lastRegister != null)
            {
                var lastAdjustableRegisterDate = GetDate(lastRegister);

                // Adjustments inside the current financial year are summed from its start;
                // otherwise, and only after a rollover, from the start of last year.
                if (lastAdjustableRegisterDate >= this.StartOfCurrentFinancialYear)
                {
                    uiAccountRegisters = this._uiRegisters
                        .Where(
                            t =>
                                !t.IsPeriod13
                                && IsBetweenDateRange(
                                    this.StartOfCurrentFinancialYear,
                                    lastAdjustableRegisterDate,
                                    GetDate(t))).ToList();
                }
                else if (this.LastRolloverDate != null)
                {
                    uiAccountRegisters = this._uiRegisters
                        .Where(
                            t =>
                                !t.IsPeriod13
                                && IsBetweenDateRange(
                                    this.StartOfLastFinancialYear,
                                    lastAdjustableRegisterDate,
                                    GetDate(t))).ToList();
                }
            }

            // Example: an entered balance of 1000 with periods adding up to 250 gives a series
            // opening balance of 750, so the closing balance comes out at 1000. Period 13 is
            // always left out of the sum.
            this.GetSeriesOpeningBalanceHolder().OpeningBalance =
                newOpeningBalance - uiAccountRegisters.Sum(t => t.Value);
        }

        /// <summary>
        ///     This is used when changes are manually made to an UIAccountRegister.
        ///     If the value has changed as a result, the OpeningBalance for the register storage's
        ///     series is recalculated.
        /// </summary>
        /// <param name="sender">The register being changed.</param>
        /// <param name="newValue">The new value.</param>
        public override void OnRegisterValueChange(UIAccountRegister sender, decimal newValue)
        {
            // Period 13 is rejected before anything changes, so its adjustment is never written.
            if (sender.IsPeriod13)
            {
                throw new System.ArgumentException("13th Period cannot be manually changed");
            }

            // The adjustment is always stored, but the opening balance is recalculated only for
            // periods in the current financial year.
            sender.Adjustment = newValue;

            if (IsBetweenDateRange(this.StartOfCurrentFinancialYear, this.EndOfCurrentFinancialYear, GetDate(sender)))
            {
                this.RecalculateOpeningBalance(this.AccountOpeningBalance);
            }
        }
    }
}

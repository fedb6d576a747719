/*
 * Balance sheet manager in which each register's opening balance is the previous register's value,
 * chained in two runs. Registers before the series opening balance holder start from the
 * pre-conversion opening balance. The holder and later registers start from the account opening
 * balance plus the unlisted register total. When a value is set, the sender's adjustment absorbs
 * it, and later registers up to the last adjustable one are rebased so their values stay put.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.AccountRegisters
{
    public class UIAccountRegistersBalanceSheetManager : UIAccountRegisterManager
    {
        public UIAccountRegistersBalanceSheetManager(IUIContext context, IEnumerable<IUIAccountRegisterStorage> registerStorages,
            decimal preConversionSeriesOpeningBalance, decimal accountOpeningBalance, decimal postConversionUnlistedRegistersTotalValue)
            : base(
                context, registerStorages, preConversionSeriesOpeningBalance, accountOpeningBalance, postConversionUnlistedRegistersTotalValue)
        {

        }

        protected override void ConstructUIAccountRegisters(IUIContext context, IEnumerable<IUIAccountRegisterStorage> registerStorages)
        {
            // Editability is fixed per register at construction. The two chains cover disjoint
            // ranges, so running one does not change the other's starting point.
            registerStorages.ForEach(t => _uiRegisters.Add(new UIAccountRegister(Context, this, t, IsRegisterEditable(t.Year, t.Month))));
            SetOpeningBalanceOnPreConversionRegisters();
            SetOpeningBalanceOnPostConversionRegisters();
        }

        public override void SetOpeningBalance(decimal openingBalance)
        {
            AccountOpeningBalance = openingBalance;
            // Only the post-conversion chain depends on the account opening balance, so the
            // pre-conversion registers are left as they are.
            SetOpeningBalanceOnPostConversionRegisters();
        }

        /// <summary>
        /// This will set opening balance on the post-conversion registers, starting from the
        /// post-conversion series opening balance and carrying each register's value into the next one.
        /// </summary>
        private void SetOpeningBalanceOnPostConversionRegisters()
        {
            // With a series opening of 1000 and a first register with activity 50 and adjustment
            // 0, that register's value is 1050, which becomes the next register's opening balance.
            var currentOpeningBalance = PostConversionSeriesOpeningBalance;
            foreach (var currentRegister in GetPostConversionRegisters())
            {
                currentRegister.OpeningBalance = currentOpeningBalance;
                currentOpeningBalance = currentRegister.Value;
            }
        }

        private void SetOpeningBalanceOnPreConversionRegisters()
        {
            var currentOpeningBalance = PreConversionSeriesOpeningBalance;
            foreach (var currentRegister in GetPreConversionRegisters())
            {
                currentRegister.OpeningBalance = currentOpeningBalance;
                currentOpeningBalance = currentRegister.Value;
            }

        }

        /// <summary>
        /// if the first register is same as the series opening holder return them all
        /// Else => return all regs from the balance holder onwards.
        /// 
        /// Remarks:- All the cases above, will be returning registers in date ascending order.
        /// </summary>
        private IEnumerable<UIAccountRegister> GetPostConversionRegisters()
        {
            var firstRegister = _uiRegisters.First();
            var seriesOpeningHolder = GetSeriesOpeningBalanceHolder();

            if (firstRegister.DateEquals(seriesOpeningHolder))
            {
                return _uiRegisters;
            }

            var indexOfBalanceHolder = _uiRegisters.IndexOf(seriesOpeningHolder);
            // Index order is date order, so this keeps the holder and every later register,
            // including period 13 entries.
            return _uiRegisters.Where(t => _uiRegisters.IndexOf(t) >= indexOfBalanceHolder);
        }

        private IEnumerable<UIAccountRegister> GetPreConversionRegisters()
        {
            var firstRegister = _uiRegisters.First();
            var seriesOpeningHolder = GetSeriesOpeningBalanceHolder();

            if (firstRegister.DateEquals(seriesOpeningHolder))
            {
                return new List<UIAccountRegister>();
            }

            var indexOfBalanceHolder = _uiRegisters.IndexOf(seriesOpeningHolder);
            return _uiRegisters.Where(t => _uiRegisters.IndexOf(t) < indexOfBalanceHolder);
        }

        /// <summary>
        /// need to set the adjustment of the current ar and rest of the ARs until the last adjustable AR
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="newValue"></param>
        public override void OnRegisterValueChange(UIAccountRegister sender, decimal newValue)
        {
            if (sender.IsPeriod13) { throw new ArgumentException("13th Period cannot be manually changed"); }

            // The adjustment absorbs the difference, so opening 100, activity 30 and a new value
            // of 150 give an adjustment of 20.
            sender.Adjustment = newValue - (sender.OpeningBalance + sender.Activity);

            var firstRegisterAfterSenderDate = GetDate(sender).AddMonths(1);

            var lastAdjustableRegister = GetLastAdjustableRegister();

            if (lastAdjustableRegister == null) { return; }
            var lastAdjustableRegisterDate = GetDate(lastAdjustableRegister);

            // There is nothing to rebase when the last adjustable register is not after the
            // sender.
            if (lastAdjustableRegisterDate < firstRegisterAfterSenderDate) { return; }

            // Period 13 is excluded because GetDate would throw on it, and the date range is
            // inclusive at both ends.
            var registersToFormulateUpon =
                _uiRegisters.Where(t => !t.IsPeriod13 && IsBetweenDateRange(firstRegisterAfterSenderDate, lastAdjustableRegisterDate, GetDate(t)));

            var previousValue = sender.Value;
            foreach (var currentRegister in registersToFormulateUpon)
            {
                // Each register's value is read before any change, then its adjustment is
                // rewritten so the value stays the same on the new opening balance. If the sender
                // is now 150 and the next register has value 160 and activity 10, that register
                // gets adjustment 0 and opening 150, keeping 160.
                var currentValue = currentRegister.Value;
                currentRegister.Adjustment = currentValue - (previousValue + currentRegister.Activity);
                currentRegister.OpeningBalance = previousValue;
                previousValue = currentRegister.Value;
            }
        }
    }
}

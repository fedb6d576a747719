/*
 * Binds a SchedulePaymentChoice for the UI, exposing the chosen creation type and two flags for
 * whether a deposit or an instalment is selected. Setting SelectedType raises changes for the type
 * and both flags.
 */
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UISchedulePaymentChoice : UIObject<SchedulePaymentChoice>
    {
        public UISchedulePaymentChoice(SchedulePaymentChoice choice) : base(choice) { }

        [BusinessEntityPropertyMapping("SelectedType")]
        public PaymentScheduleCreationType SelectedType
        {
            get { return BusinessObject.SelectedType; }
            set
            {
                if (BusinessObject.SelectedType == value) return;
                BusinessObject.SelectedType = value;
                InvokeBindingPropertyChanged("SelectedType");
                // Both flags are computed from SelectedType, so they are raised explicitly after
                // it changes.
                OnPropertyChanged("IsDepositSelected");
                OnPropertyChanged("IsInstalmentSelected");
            }
        }

        [DependsOn("SelectedType")]
        public bool IsDepositSelected => SelectedType == PaymentScheduleCreationType.Deposit;

        [DependsOn("SelectedType")]
        public bool IsInstalmentSelected => SelectedType == PaymentScheduleCreationType.Instalment;
    }
}

/*
 * Account-specific export criteria for the UI, adding balance period and thirteen-period settings
 * on top of the shared export criteria base, with each property reading and writing the account
 * criteria object directly.
 */
using System;
using VALNEVIK.Huxley.API.Services.Helpers.ImportExportService;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.ImportExport
{
    public class UIExportAccountCriteria : UIExportCriteria, IUIObject<IExportAccountCriteria>, IUIValidatable, IUIPropertyChanged, IUIContextInjector
    {

        public UIExportAccountCriteria(IExportAccountCriteria entity) : base(entity)
        {
        }

        public void InjectBusinessObject(IExportAccountCriteria businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// Narrows the base business object with an as cast, so it is null when the base holds
        /// criteria of another type and the properties below would then throw.
        /// </summary>
        public new IExportAccountCriteria BusinessObject
        {
            get { return base.BusinessObject as IExportAccountCriteria; }
        }

        public int BalanceAsOfFY {
            get { return BusinessObject.BalanceAsOfFY; } 
            set { BusinessObject.BalanceAsOfFY = value; }
        }

        public int BalanceAsOfMonth {
            get { return BusinessObject.BalanceAsOfMonth; } 
            set { BusinessObject.BalanceAsOfMonth = value; }
        }

        public DateTime BalanceAsAt {
            get { return BusinessObject.BalanceAsAt; } 
            set { BusinessObject.BalanceAsAt = value; } 
        }

        public ThirteenPeriodOptions ThirteenPeriodOption {
            get { return BusinessObject.ThirteenPeriodOption; }
            set { BusinessObject.ThirteenPeriodOption = value; } 
        }
    }
}

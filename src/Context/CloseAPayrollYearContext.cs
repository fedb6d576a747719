/*
 * Runs the close-payroll-year action through the container service, then records
 * UserNotDismissCloseYearProcess as true in the company file's session store.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
    using VALNEVIK.Huxley.ApplicationServices.Container;
    using VALNEVIK.Huxley.ApplicationServices.Container.API;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Context.Base;
    
    public class CloseAPayrollYearContext : UIContextContainer<ICloseAPayrollYearContainer, ICloseAPayrollYearContainerService>, ICloseAPayrollYearContext
    {            
        
        public CloseAPayrollYearContext(IUICompanyFile companyFile) : base(companyFile)
        {        
        }

        #region Public Methods
        public void CloseAPayrollYear(int newYear)
        {
            ContainerService.CloseAPayrollYear(newYear);

            // The flag is written only after CloseAPayrollYear returns, so if the service call
            // throws, the session store is left unchanged.
            var boolStoreValue = true;
            CompanyFile.SessionStore.SetBoolean(StoreKeys.UserNotDismissCloseYearProcess, boolStoreValue);
        }
        #endregion
    }
}

/*
 * Adapts an application licence business object for the UI, passing its concurrent-user limit and
 * product version through.
 */
using VALNEVIK.Huxley.API.Security.Licensing;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System;

namespace VALNEVIK.Huxley.UI.Model.Facades.Common
{
    public class UIApplicationLicence : UIObject<IApplicationLicence>, IUIApplicationLicence, IUILicence
    {
        public UIApplicationLicence(IApplicationLicence licence) : base(licence) { }

        #region IUIApplicationLicence Members

        public string SerialNumber
        {
            // Always null; no serial number is read from the licence.
            get { return null; }
        }

        public int MaxConcurrentUsers
        {
            get { return BusinessObject.MaxConcurrentUsers; }
        }

        public Version Version
        {
            // Taken from the licence's ProductVersion.
            get { return BusinessObject.ProductVersion; }
        }

        #endregion
    }
}

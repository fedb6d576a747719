/*
 * Passes a database's server, instance and database names through to the information object for
 * reading and writing. It also exposes its formatted description and metadata as read-only values.
 * Every property dereferences BusinessObject without a null check.
 */
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.API.Core.Server;
using VALNEVIK.Huxley.UI.Model.Decorators.Application.Common;
using VALNEVIK.Huxley.UI.Framework.Local;
using VALNEVIK.Huxley.UI.Model.Mapping.Application.Common;
using VALNEVIK.Huxley.UI.Resources;
using Huxley.Resources;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Common
{
    public class UIHuxleyDatabaseInformation : UIObject<IHuxleyDatabaseInformation>
    {
        /// <summary>
        /// Leaves BusinessObject as the base class sets it; reading any property needs a business
        /// object assigned first.
        /// </summary>
        public UIHuxleyDatabaseInformation()
        {
        }

        public UIHuxleyDatabaseInformation(IHuxleyDatabaseInformation info)
            : base(info)
        {

        }

        public string ServerName
        {
            get { return BusinessObject.ServerName; }
            set { BusinessObject.ServerName = value; }
        }

        public string InstanceName
        {
            get { return BusinessObject.InstanceName; }
            set { BusinessObject.InstanceName = value; }
        }

        public string DatabaseName
        {
            get { return BusinessObject.DatabaseName; }
            set { BusinessObject.DatabaseName = value; }
        }

        public string FormattedDataBaseInfo
        {
            get { return BusinessObject.FormattedDataBaseInfo; }
        }

        public HuxleyMetaData MetaData
        {
            get { return BusinessObject.MetaData; }
        }

        /// <summary>
        /// Every database entry uses image index 0, which UIHuxleyServer does not use for its
        /// entries (1 and 2).
        /// </summary>
        public int ImageIndex
        {
            get { return 0; }
        }

    }
}

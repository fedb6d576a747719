/*
 * Read-only wrapper over a server object. It passes through the server's name, flags, connection
 * manager and database list, and picks an image index from whether the server is local. Properties
 * dereference BusinessObject without a null check.
 */
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.API.Core.Server;
using VALNEVIK.Huxley.UI.Model.Decorators.Application.Common;
using VALNEVIK.Huxley.UI.Framework.Local;
using VALNEVIK.Huxley.UI.Resources;
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.Model.Mapping.Application.Common;
using VALNEVIK.Huxley.API.Core.Connection;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Resources.UIExceptions;
using Huxley.Resources;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades;

namespace VALNEVIK.Huxley.UI.Model.Facades.Common
{
    public class UIHuxleyServer : UIObject<IHuxleyServer> 
    {
        public UIHuxleyServer()
        {
        }

        public UIHuxleyServer(IHuxleyServer info)
            : base(info)
        {

        }

        public string Name
        {
            get { return BusinessObject.Name; }
        }

        public bool IsLocal
        {
            get { return BusinessObject.IsLocal; }
        }

        public IRemoteConnectionManager RemoteConnectionManager
        {
            get { return BusinessObject.RemoteConnectionManager; }
        }

        /// <summary>
        /// The list holds raw IHuxleyDatabaseInformation values, not UIHuxleyDatabaseInformation
        /// wrappers.
        /// </summary>
        public IList<IHuxleyDatabaseInformation> Databases
        {
            get { return BusinessObject.Databases; }
        }

        public bool IsValid
        {
            get { return BusinessObject.IsValid; }
        }

        public bool IsDefault
        {
            get { return BusinessObject.IsDefault; }
        }

        public bool HaveAccessed
        {
            get { return BusinessObject.HaveAccessed; }
        }

        public int ImageIndex
        {
            // A local server gets 1 and a remote server gets 2; database entries use 0, so server
            // and database rows get different indexes.
            get { return IsLocal ? 1 : 2; }
        }
    }
}

/*
 * Reads and writes two session-wide lists, superannuation products and electronic service
 * addresses, in the company file's SessionStore under fixed StoreKeys. The getters throw when a
 * list is absent or of the wrong type, so SuperannuationFundContext checks
 * IsSuperannuationProductsLoaded before reading. The setters refuse null, so the only way to clear
 * a list is to store an empty one.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Caching
{
    /// <summary>
    /// Caches the list of SuperProducts for use by the UI 
    /// </summary>
    public class LiveServicesSessionCache : ILiveServicesSessionCache
    {
        private readonly IUICompanyFile _companyFile;

        public LiveServicesSessionCache(IUICompanyFile companyFile)
        {
            _companyFile = companyFile;
        }

        #region ILiveServicesSessionCache

        public IEnumerable<ISuperannuationProduct> SuperannuationProducts
        {
            get
            {
                // The as cast turns both a missing entry and a stored object of another type into
                // null, and both cases raise ObjectStoreError.
                var superannuationProducts = _companyFile.SessionStore.GetObject(StoreKeys.SuperannuationProductList) as IEnumerable<ISuperannuationProduct>;
                if (superannuationProducts == null)
                {
                    throw new HuxleyUIException(UIExceptionCode.ObjectStoreError);
                }
                return superannuationProducts;
            }
            set
            {
                if (value == null)
                {
                    throw new InvalidOperationException("Cannot insert null Superannuation Product list");
                }
                _companyFile.SessionStore.SetObject(StoreKeys.SuperannuationProductList, value);
            }
        }
        /// <summary>
        /// Determines if the Super Products list has been populated
        /// </summary>
        public bool IsSuperannuationProductsLoaded
        {
            get
            {
                var superannuationProducts = _companyFile.SessionStore.GetObject(StoreKeys.SuperannuationProductList) as IEnumerable<ISuperannuationProduct>;
                // An empty list counts as not loaded, so after a failed fetch stores empty lists,
                // the next container request asks the service for products again.
                return superannuationProducts != null && superannuationProducts.Any();
            }
        }

        /// <summary>
        /// Electronic service addresses
        /// </summary>
        public IEnumerable<IElectronicServiceAddress> ElectronicServiceAddresses
        {
            get
            {
                // As with SuperannuationProducts, a missing list throws.
                // IsSuperannuationProductsLoaded does not check this list;
                // SuperannuationFundContext writes both lists together.
                var electronicServiceAddresses = _companyFile.SessionStore.GetObject(StoreKeys.ElectronicServiceAddresses)
                    as IEnumerable<IElectronicServiceAddress>;
                if (electronicServiceAddresses == null)
                {
                    throw new HuxleyUIException(UIExceptionCode.ObjectStoreError);
                }
                return electronicServiceAddresses;
            }
            set
            {
                if (value == null)
                {
                    throw new InvalidOperationException("Cannot insert null ElectronicServiceAddress list");
                }
                _companyFile.SessionStore.SetObject(StoreKeys.ElectronicServiceAddresses, value);
            }
        }
        #endregion
    }
}

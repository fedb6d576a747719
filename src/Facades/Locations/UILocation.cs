/*
 * Wraps a location entity for UI binding, mapping its fields to UI property names, inverting its
 * visibility and can-sell flags, and wrapping its address only when first read. It implements
 * IConvertible only so that conversion to UILocationLookup works. ToType returns the lookup from
 * GetUIEntityFromLookup, and every other conversion throws NotSupportedException. The lookup is
 * fetched once by the entity's Id through LookupService and then cached. If no service is
 * available, the method returns null without caching, so the next call tries again.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using System;

namespace VALNEVIK.Huxley.UI.Model.Facades.Locations
{
    public class UILocation : UIEntity<ILocation>, IConvertible
    {
        private UILocationAddress _locationAddress;

        public UILocation(ILocation Location) : base(Location) { }

        [BusinessEntityPropertyMapping("Identifier")]
        public string LocationID
        {
            get { return BusinessObject.Identifier; }
            set { BusinessObject.Identifier = value; }
        }

        [BusinessEntityPropertyMapping("Name")]
        public string LocationName
        {
            get { return BusinessObject.Name; }
            set { BusinessObject.Name = value; }
        }

        /// <summary>
        /// Stored as the inverse of IsVisible. Setting IsInactive to true writes IsVisible = false,
        /// and the mapping attribute still names the underlying IsVisible field.
        /// </summary>
        [BusinessEntityPropertyMapping("IsVisible")]
        public bool IsInactive
        {
            get { return !BusinessObject.IsVisible; }
            set { BusinessObject.IsVisible = !value; }
        }

        /// <summary>
        /// Same inversion as IsInactive: CannotSell = true stores CanSell = false.
        /// </summary>
        [BusinessEntityPropertyMapping("CanSell")]
        public bool CannotSell
        {
            get { return !BusinessObject.CanSell; }
            set { BusinessObject.CanSell = !value; }
        }

        [BusinessEntityPropertyMapping("Notes")]
        public string Notes
        {
            get { return BusinessObject.Notes; }
            set { BusinessObject.Notes = value; }
        }

        /// <summary>
        /// Read-only here, so primary status can't be changed through this wrapper.
        /// </summary>
        [BusinessEntityPropertyMapping("IsPrimary")]
        public bool IsPrimary
        {
            get { return BusinessObject.IsPrimary; }
        }

        public UILocationAddress LocationAddress
        {
            get
            {
                // The address wrapper is built once and reused. If the entity has no address, the
                // property returns null and checks again on the next read. Replacing
                // BusinessObject.Address after the wrapper exists is not reflected.
                if (BusinessObject.Address != null && _locationAddress == null)
                {
                    _locationAddress = this.BuildUIObject<IAddress, UILocationAddress>(BusinessObject.Address);
                }
                return _locationAddress;
            }
        }

        #region IConvertible Members

        /// <summary>
        /// Reports TypeCode.Object because a location is not a primitive value. Only ToType below
        /// returns a result.
        /// </summary>
        TypeCode IConvertible.GetTypeCode()
        {
            return TypeCode.Object;
        }

        bool IConvertible.ToBoolean(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        byte IConvertible.ToByte(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        char IConvertible.ToChar(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        DateTime IConvertible.ToDateTime(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        decimal IConvertible.ToDecimal(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        double IConvertible.ToDouble(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        short IConvertible.ToInt16(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        int IConvertible.ToInt32(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        long IConvertible.ToInt64(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        sbyte IConvertible.ToSByte(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        float IConvertible.ToSingle(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        string IConvertible.ToString(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        object IConvertible.ToType(Type conversionType, IFormatProvider provider)
        {
            // Requires an exact type match, so asking for a base type or interface of
            // UILocationLookup falls through to the exception. Convert.ChangeType reaches this
            // method for non-primitive target types.
            if (conversionType == typeof(UILocationLookup))
            {
                return GetUIEntityFromLookup();
            }
            throw new NotSupportedException();
        }

        ushort IConvertible.ToUInt16(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        uint IConvertible.ToUInt32(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        ulong IConvertible.ToUInt64(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        #endregion
        
        /// <summary>
        /// Cached lookup counterpart, assigned only when a lookup service was found.
        /// </summary>
        private UILocationLookup domainObject;

        public UILocationLookup GetUIEntityFromLookup()
        {
            if (domainObject == null)
            {
                var lookupService = LookupService();
                // Nothing is cached on this path, so a later call can still succeed once a service
                // is available.
                if (lookupService == null)
                {
                    return null;
                }
                // Wraps whatever GetLocationLookupById returns for this entity's Id.
                domainObject = new UILocationLookup(
                    lookupService.GetLocationLookupById(BusinessObject.Id));
            }
            return domainObject;
        }
    }
}

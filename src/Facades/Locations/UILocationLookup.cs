/*
 * Wraps a location lookup record as a read-only UI object and resolves it on demand to the full
 * UILocation wrapper. GetUIEntityFromLookup loads the location through the location service by the
 * lookup's Id and caches it. ToType uses the same path for conversions to UILocation, the reverse
 * of UILocation's conversion to this type. All other IConvertible members throw
 * NotSupportedException. Selected is the only writable state, and it is not passed to the wrapped
 * record.
 */
using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Locations
{
    public class UILocationLookup : UIObject<ILocationLookup>, IDomainObjectLookup, IConvertible
    {
        public UILocationLookup(ILocationLookup location) : base(location) { }

        /// <summary>
        /// Cache for the resolved full location. It stays null while the build returns null, so
        /// each call retries the service.
        /// </summary>
        private UILocation domainObject;

        /// <summary>
        /// Returned as IUIEntity to satisfy IDomainObjectLookup; a non-null result is always a
        /// UILocation.
        /// </summary>
        public IUIEntity GetUIEntityFromLookup()
        {
            if (domainObject == null)
            {
                domainObject = this.BuildUIObject<ILocationService, ILocation, UILocation>(BusinessObject.Id);
            }
            return domainObject;
        }

        #region ILocationLookup Members

        /// <summary>
        /// Read-only pass-throughs to the wrapped record. ItemId and OnHand are nullable and are
        /// returned exactly as the record gives them.
        /// </summary>
        public int Id
        {
            get { return BusinessObject.Id; }
        }

        public string Identifier
        {
            get { return BusinessObject.Identifier; }
        }

        public string Name
        {
            get { return BusinessObject.Name; }
        }

        public bool IsVisible
        {
            get { return BusinessObject.IsVisible; }
        }

        public bool CanSell
        {
            get { return BusinessObject.CanSell; }
        }

        public bool IsPrimary
        {
            get { return BusinessObject.IsPrimary; }
        }

        public int? ItemId
        {
            get { return BusinessObject.ItemId; }
        }

        public double? OnHand
        {
            get { return BusinessObject.OnHand; }
        }

        #endregion

        /// <summary>
        /// Uses the record's Id as identity. Because Id is a non-nullable int, the result is never
        /// null.
        /// </summary>
        public override int? GetIdentity()
        {
            return Id;
        }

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
            // Requires an exact type match. A non-null result is a UILocation, so it satisfies the
            // requested type, but it may be null when the build fails.
            if (conversionType == typeof(UILocation))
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

        /// <summary>
        /// Held only on this wrapper for list selection and never written to the lookup record.
        /// </summary>
        public bool Selected { get; set; }
    }
}

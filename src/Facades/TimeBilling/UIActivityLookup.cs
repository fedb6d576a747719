/*
 * Lightweight activity lookup row that can produce the full UIActivity, loaded through the
 * activity service by the lookup's Id and cached after the first request. It implements
 * IConvertible so that conversion to UIActivity, for example through Convert.ChangeType, returns
 * that full entity. Every other IConvertible conversion throws NotSupportedException, including
 * ToString(IFormatProvider). The object's ordinary ToString is not affected, because the interface
 * members are implemented explicitly.
 */
using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.API.Services.TimeBilling;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.TimeBilling
{
    public class UIActivityLookup : UIObject<IActivityLookup>, IDomainObjectLookup, IConvertible
    {
        /// <summary>
        /// Full entity cached by GetUIEntityFromLookup; null until first requested.
        /// </summary>
        private UIActivity domainObject;
        public UIActivityLookup(IActivityLookup activity) : base(activity){}

        public IUIEntity GetUIEntityFromLookup()
        {
            if (domainObject == null)
            {
                // Loaded once by Id through IIntActivityService; later calls return the same
                // instance.
                domainObject = BuildUIObject<IIntActivityService, IActivity, UIActivity>(BusinessObject.Id);
            }

            return domainObject;
        }

        public int Id
        {
            get { return BusinessObject.Id; }
        }

        public override int? GetIdentity()
        {
            return Id;
        }

        public string Identifier
        {
            get { return BusinessObject.Identifier; }
        }

        public string Name
        {
            get { return BusinessObject.Name; }
        }

        public bool IsActive
        {
            get { return BusinessObject.IsActive; }
        }

        public ActivityUnit IsHourly
        {
            get { return BusinessObject.IsHourly; }
        }

        #region IConvertible
        /// <summary>
        /// Reports Object so conversion code doesn't treat this as a primitive value.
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
            // Exact type comparison, so asking for a base type or interface of UIActivity still
            // throws.
            if (conversionType == typeof(UIActivity)) return GetUIEntityFromLookup();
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
    }
}

/*
 * Wraps a job lookup entry so it can stand in for a full job in the UI. Its identity and display
 * properties read through to the lookup object. GetUIEntityFromLookup loads the matching UIJob
 * through the job service on first request and caches it. Through IConvertible, a conversion to
 * UIJob yields that loaded job and every other conversion throws NotSupportedException.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base.Support;
using System;

namespace VALNEVIK.Huxley.UI.Model.Facades.Jobs
{
    public class UIJobLookup : UIObject<IJobLookup>, IDomainObjectLookup, IConvertible
    {
        /// <summary>
        /// Cache for the full job; null until GetUIEntityFromLookup first runs, then returned on
        /// every later call.
        /// </summary>
        private UIJob domainObject;

        public UIJobLookup(IJobLookup job)
            : base(job)
        {
        }

        /// <summary>
        /// The active state is taken from the lookup's visibility flag, so IsActive and IsVisible
        /// always agree.
        /// </summary>
        public bool IsActive => BusinessObject.IsVisible;

        /// <summary>
        /// JobName and Name, and likewise JobNumber and Identifier, are aliases for the same two
        /// values.
        /// </summary>
        public string JobName => BusinessObject.Name;

        public string JobNumber => BusinessObject.Identifier;

        public string Name => BusinessObject.Name;

        public string Identifier => BusinessObject.Identifier;

        public bool IsHeader => BusinessObject.IsHeader;

        public bool IsVisible => BusinessObject.IsVisible;

        public int Id => BusinessObject.Id;

        /// <summary>
        /// Identity comes from the lookup's Id, so it is never null.
        /// </summary>
        public override int? GetIdentity()
        {
            return this.Id;
        }

        /// <summary>
        /// Builds the UIJob from Id through IJobService on the first call and returns that same
        /// instance on every later call.
        /// </summary>
        public IUIEntity GetUIEntityFromLookup()
        {
            if (domainObject == null)
            {
                domainObject = this.BuildUIObject<IJobService, IJob, UIJob>(this.Id);
            }

            return domainObject;
        }

        /// <summary>
        /// Reports Object, because the lookup is not a primitive value.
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
            // Only an exact request for UIJob is served; a base type or interface of UIJob falls
            // through to the exception.
            if (conversionType == typeof(UIJob))
            {
                return this.GetUIEntityFromLookup();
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
    }
}

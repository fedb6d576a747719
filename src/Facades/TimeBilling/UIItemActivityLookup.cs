/*
 * Presents one entry of a combined item-and-activity picker. TimeBillingType decides whether the
 * entry is an inventory item or an activity. Id gives items a negated id so both kinds can share
 * one id space in the lookup. GetUIEntityFromLookup turns the entry into a full UIItem or
 * UIActivity through the matching service and caches the result. That method is also what
 * IConvertible.ToType returns. Every other IConvertible conversion throws, so conversion code can
 * only turn this lookup into one of those two entity types.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.TimeBilling
{
    using Base;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.API.Services.TimeBilling;
    using VALNEVIK.Huxley.Presentation.API;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using UI.API.Base;
    using InventoryItems;
    using VALNEVIK.Huxley.API.Entities;
	using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.API.Entities.TimeBilling;
    using System;

	public class UIItemActivityLookup : UIObject<IItemActivityLookup>, IDomainObjectLookup, IConvertible
    {
        /// <summary>
        /// Cache for GetUIEntityFromLookup. It stays null until a build runs for an Item or
        /// Activity type.
        /// </summary>
        private IUIEntity domainObject;
        public UIItemActivityLookup(IItemActivityLookup itemactivity) : base(itemactivity)
        {
        }

		/// <summary>
		/// Returns the signed Id, so item identities come out negative.
		/// </summary>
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

        public double? OnHand
        {
            get { return BusinessObject.OnHand; }
        }

        public TimeBillingSaleType TimeBillingType
        {
            get { return BusinessObject.TimeBillingType; }
        }

        /// <summary>
        /// Items get the negated id so item and activity ids cannot collide: item 12 gives -12, and
        /// activity 12 gives 12. An id of 0 gives 0 either way.
        /// </summary>
        public int Id 
        {
            get 
            {
                if (TimeBillingType == TimeBillingSaleType.Item)
                {
                    return -BusinessObject.Id;
                }
                return BusinessObject.Id;
            }
        }

        /// <summary>
        /// Builds the entity from the unsigned BusinessObject.Id through the item or activity
        /// service that matches TimeBillingType, then caches it. For any other type it returns null
        /// and tries again on the next call.
        /// </summary>
        public IUIEntity GetUIEntityFromLookup()
        {
            if (domainObject == null)
            {
                if (TimeBillingType == TimeBillingSaleType.Item)
                {
                    domainObject = BuildUIObject<IItemService, IItem, UIItem>(BusinessObject.Id);
                }
                if (TimeBillingType == TimeBillingSaleType.Activity)
                {
                    domainObject =  BuildUIObject<IActivityService, IActivity, UIActivity>(BusinessObject.Id);
                }
            }
            return domainObject;
        }

        /// <summary>
        /// The Object type code tells callers such as Convert.ChangeType that only ToType applies.
        /// Each primitive conversion below throws NotSupportedException.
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

        /// <summary>
        /// Requests for UIItem and for UIActivity both return GetUIEntityFromLookup, so the
        /// returned entity's type follows TimeBillingType, not conversionType. Any other target
        /// type throws.
        /// </summary>
        object IConvertible.ToType(Type conversionType, IFormatProvider provider)
        {
            if (conversionType == typeof(UIItem))
            {
                return GetUIEntityFromLookup();
            }
            if (conversionType == typeof(UIActivity))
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
    }
}

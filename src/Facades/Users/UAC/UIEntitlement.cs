/*
 * A checkable view-model row for one system entitlement, pairing its metadata and help entry with
 * an optional backing IEntitlement record. ResetToBusinessObjectValues seeds Checked and
 * IsReadOnly from that record, the user then edits them, and IsDirty compares the edits back
 * against the record. The group and product arrays from the metadata decide which screens show the
 * row. Clones carry no record, so they behave as unsaved rows.
 */
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.Core.Security;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Utilities;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Facades.Users.UAC
{
    public class UIEntitlement : UIObject, IUICheckable
    {
        private bool _checked;
        public HoverHelpEntry HelpEntry;

        public UIEntitlement(
            SystemEntitlementId systemEntitlementId,
            IEntitlement entitlement,
            EntitlementMetadata metaData,
            string name,
            HoverHelpEntry helpEntry)
        {
            SystemEntitlement = systemEntitlementId;
            MetaData = metaData;
            Name = name;
            BusinessObject = entitlement;
            // Must run after BusinessObject is assigned. A null entitlement leaves the row
            // unchecked and writable; a non-null one checks it and copies its read-only flag.
            ResetToBusinessObjectValues();

            // Without metadata, AllowReadOnly stays false and Groups stays null, and Groups has
            // only a private setter assigned here, so CanDisplay always returns false for such a
            // row.
            if (metaData != null)
            {
                AllowReadOnly = metaData.AllowReadonly;
                Groups = metaData.EntitlementGroups;
                Products = metaData.Products;
            }

            HelpEntry = helpEntry;
        }

        public SystemEntitlementId SystemEntitlement { get; private set; }

        public EntitlementMetadata MetaData { get; set; }

        public string Name { get; private set; }

        /// <summary>
        /// Tri-state form of IsReadOnly: null when read-only access is not allowed, otherwise 1 or
        /// 0. Setting any value other than 1, including null, clears IsReadOnly.
        /// </summary>
        public int? IsReadOnlyAsInt
        {
            get
            {
                if (AllowReadOnly)
                    return IsReadOnly ? 1 : 0;
                return null;
            }
            set
            {
                IsReadOnly = value != null && value == 1;
            }
        }

        public bool IsReadOnly { get; set; }

        public bool AllowReadOnly { get; private set; }

        public Tuple<ProductCode, ComplianceRegion>[] Products { get; set; }

        public EntitlementGroup[] Groups { get; private set; }

        public IEntitlement BusinessObject { get; private set; }
 
        public bool Checked
        {
            get { return _checked; }
            // Raises PropertyChanged only on a real change, so assigning the current value again
            // fires nothing.
            set
            {
                if (_checked == value)
                    return;
                _checked = value;
                OnPropertyChanged("Checked");
            }
        }
        
        public bool ReadOnly { get; set; }
  
        public bool IsDirty
        {
            get
            {
                // The row is dirty when its checked state disagrees with whether a record exists
                // (checked without a record, or unchecked with one). Otherwise it is dirty only if
                // a record exists and its read-only flag differs from IsReadOnly. For example, a
                // record that is read-only while the row is checked with IsReadOnly false gives
                // true.
                if ((BusinessObject != null || !Checked) && (BusinessObject == null || Checked))
                    return BusinessObject != null && BusinessObject.IsReadOnly != IsReadOnly;
                return true;
            }
        }
 
        /// <summary>
        /// Tuple.Contains compares product and region by value, so a freshly built pair matches.
        /// TimeBilling, Contactus and Payroll entitlements are never displayed, whatever their
        /// groups and products.
        /// </summary>
        public bool CanDisplay(EntitlementGroup selectedEntitlementGroup, Tuple<ProductCode, ComplianceRegion> product)
        {
            return Groups != null && Groups.Contains(selectedEntitlementGroup)
                   && Products != null && Products.Contains(product)
                   && SystemEntitlement != SystemEntitlementId.TimeBilling
                   && SystemEntitlement != SystemEntitlementId.Contactus
                   && SystemEntitlement != SystemEntitlementId.Payroll;
        }

        public static IEnumerable<UIEntitlement> CloneUIEntitlements(IEnumerable<UIEntitlement> entitlements)
        {
            // Each clone has a null record, so its constructor first unchecks it, then the
            // initializer copies the source's Checked and forces IsReadOnly to false. Select is
            // deferred, so each enumeration builds new clones.
            return entitlements.Select(x => new UIEntitlement(x.SystemEntitlement, null, x.MetaData, x.Name, x.HelpEntry) { IsReadOnly = false, Checked = x.Checked});

        }
        
        public void ResetToBusinessObjectValues()
        {
            IsReadOnly = BusinessObject != null && BusinessObject.IsReadOnly;
            Checked = BusinessObject != null;
        }
    }
    
}

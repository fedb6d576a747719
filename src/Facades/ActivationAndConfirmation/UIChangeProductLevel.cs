/*
 * Backs a change product level screen. The current level is read from the shared Context product
 * profile, and the user picks a new level that may not fall below it. SelectedProductLevel is
 * clamped up to the current level both when read and when set. AvailableProductLevels limits
 * choices to the range from the current level to the highest released code, and ProductCodes pairs
 * those levels with localised text. AllowApplyNewProductLevel is true only for a real upgrade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.ActivationAndConfirmation
{
    public class UIChangeProductLevel : UIObject<ChangeProductLevel>
    {
        private ProductCode _selectedProductLevel;

        /// <summary>
        /// Read from Context on each access, so it follows any change to the product profile.
        /// </summary>
        public ProductCode CurrentProductLevel { get { return Context.ProductProfile.ProductCode; } }
        public string CurrentProductLevelDisplayText { get
        {
            return CurrentProductLevel.GetLocalisedText(Context.ProductProfile);
        } }

        public ProductCode SelectedProductLevel
        {
            get
            {
                // Reading clamps the stored choice up to the current level and keeps it. A field
                // still at its default value, or one overtaken by a raised current level,
                // therefore reads as the current level.
                if (_selectedProductLevel < CurrentProductLevel)
                {
                    _selectedProductLevel = CurrentProductLevel;
                }
                return _selectedProductLevel;
            }
            set
            {
                // Values below the current level are ignored without any notification, as is a
                // repeat of the stored value.
                if (_selectedProductLevel == value || value < CurrentProductLevel)
                {
                    return;
                }
                _selectedProductLevel = value; 
                OnPropertyChanged("SelectedProductLevel");
            }
        } 

        public IEnumerable<ProductCode> AvailableProductLevels
        {
            get
            {
                // Keeps every ProductCode whose numeric value lies between the current level and
                // UIProductProfile.HighestReleasedProductCode, inclusive. For example, with
                // current 2 and highest 4 the result holds the codes valued 2, 3 and 4.
                return Enum.GetValues(typeof (ProductCode)).Cast<int>()
                    .Where(i =>
                        i >= (int) CurrentProductLevel &&
                        i <= (int) UIProductProfile.HighestReleasedProductCode).Cast<ProductCode>();
            }
        }

        public virtual List<KeyValueTriplet<Enum, int, string>> ProductCodes
        {
            get
            {
                // An inner join keeps only localised entries whose key is an available level. The
                // result follows the localised list's order, and it omits any level that has no
                // localised entry.
                return
                    EnumHelperExtensionMethods.GetEnumLocalisedValues<int>(typeof(ProductCode))
                        .Join(AvailableProductLevels, x => x.Key, y => (Enum)y, (x, y) => new { x, y })
                        .Select(p => p.x)
                        .ToList();
            }
        }

        public bool IsActivated
        {
            get
            {
                return Context.CompanyLicence.IsActivated;
            }
        }

        [DependsOn("SelectedProductLevel")]
        public bool AllowApplyNewProductLevel
        {
            // True only when the selection is strictly above the current level. Because the getter
            // clamps, the selection is never below it.
            get { return SelectedProductLevel > CurrentProductLevel; }
        }

        public string NoticeMessage
        {
            get
            {
                // The notice text depends only on whether the company licence is activated.
                return Context.CompanyLicence.IsActivated? Languages.ChangeProductLevel_Activated_NoticeMessage : Languages.ChangeProductLevel_NotActivated_NoticeMessage;
            }
        }
    }

    /// <summary>
    /// Has no members. It fills the business object type parameter of UIObject for
    /// UIChangeProductLevel.
    /// </summary>
    public class ChangeProductLevel
    {
    }
}

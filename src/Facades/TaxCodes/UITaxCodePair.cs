/*
 * Exposes a primary and a secondary tax code as UITaxCode objects, while the business object
 * stores only their ids, with 0 meaning none. Each getter builds the object from its id on first
 * read and caches it. Each setter stores the object and writes its id back.
 */
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.TaxCodes
{
    public class UITaxCodePair : UIObject<ITaxCodePair>
    {
        private UITaxCode _primaryTaxCode;
        private UITaxCode _secondaryTaxCode;

        public UITaxCodePair(ITaxCodePair taxCodePair) : base(taxCodePair)
        {
        }

        /// <summary>
        /// These attributes map this property to PrimaryTaxCodeId and link its validation to the
        /// secondary id.
        /// </summary>
        [BusinessEntityPropertyMapping("PrimaryTaxCodeId")]
        [SecondaryValidationPropertyMapping("SecondaryTaxCodeId")]
        public UITaxCode PrimaryTaxCode
        {
            get
            {
                // An id of 0 drops any cached object, so a cleared id on the business object reads
                // back as null.
                if (BusinessObject.PrimaryTaxCodeId == 0)
                {
                    _primaryTaxCode = null;
                }
                else if (_primaryTaxCode == null)
                {
                    // The cache is filled only when it is empty. An object already cached is
                    // returned as is, even if a different nonzero id is later written straight to
                    // the business object.
                    _primaryTaxCode = BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>(BusinessObject.PrimaryTaxCodeId);
                }
                return _primaryTaxCode;
            }
            set
            {
                _primaryTaxCode = value;
                // A null value writes 0, which the getter reads back as no code.
                BusinessObject.PrimaryTaxCodeId = value != null ? value.Id : 0;
            }
        }

        [BusinessEntityPropertyMapping("SecondaryTaxCodeId")]
        [SecondaryValidationPropertyMapping("PrimaryTaxCodeId")]
        public UITaxCode SecondaryTaxCode
        {
            get
            {
                if (BusinessObject.SecondaryTaxCodeId == 0)
                {
                    _secondaryTaxCode = null;
                }
                else if (_secondaryTaxCode == null)
                {
                    _secondaryTaxCode = BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>(BusinessObject.SecondaryTaxCodeId);
                }
                return _secondaryTaxCode;
            }
            set
            {
                _secondaryTaxCode = value;
                BusinessObject.SecondaryTaxCodeId = value != null ? value.Id : 0;
            }
        }
    }
}

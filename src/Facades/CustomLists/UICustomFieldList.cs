using System.Collections.Generic;

using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.CustomLists
{
    /// <summary>
    /// Summary description for UICustomFieldList.
    /// </summary>
    public class UICustomFieldList : UIEntityList<UICustomField, ICustomField>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UICustomFieldList"/> class.
        /// </summary>
        public UICustomFieldList()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UICustomFieldList"/> class.
        /// </summary>
        /// <param name="customFieldList">The customFieldList.</param>
        public UICustomFieldList(IEnumerable<ICustomField> customFieldList)
            : base(customFieldList)
        {
        }

        #endregion
    }
}

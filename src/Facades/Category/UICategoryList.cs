/*
 * Typed list of UICategory wrappers over category business objects, either empty or built by the
 * base list from a given sequence of categories.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Category
{
    
    public class UICategoryList : UIEntityList<UICategory, ICategory>
    {
        public UICategoryList()
        {

        }
        public UICategoryList(IEnumerable<ICategory> categoryList) : base(categoryList)
        {
            
        }
    }
}

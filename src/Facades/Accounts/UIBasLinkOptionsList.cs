/*
 * Typed list of UIBASLinkOptions wrappers over IBASLinkOptions. One constructor starts empty and
 * the other hands the given sequence to the UIObjectList base constructor.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
    public class UIBasLinkOptionsList : UIObjectList<UIBASLinkOptions, IBASLinkOptions>
    {
        public UIBasLinkOptionsList()
        {
        }

        public UIBasLinkOptionsList(IEnumerable<IBASLinkOptions> list) : base(list)
        {
        }
    }
}

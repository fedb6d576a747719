/*
 * Typed list of UICompany wrappers over ICompany entities, created empty or from a given sequence.
 */
using System.Collections.Generic;

using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Company
{
    public class UICompanyList : UIEntityList<UICompany, ICompany>
    {
        public UICompanyList() : base() {}

        public UICompanyList(IEnumerable<ICompany> companyList) :base(companyList) {}
    }
}

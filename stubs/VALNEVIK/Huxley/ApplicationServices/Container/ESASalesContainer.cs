// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core.Validation;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class ESASalesContainer : IESASalesContainer
    {
        public IEnumerable<IBusinessRuleDescriptor> CompanyPreferenceRules { get; set; }

        public IEnumerable<IBusinessRuleDescriptor> DefaultAccountsRules { get; set; }

        public IIntCompanyPreferences CompanyPreferences { get; set; }
    }
}

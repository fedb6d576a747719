// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core.Validation;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IESASalesContainer : IObjectContainer
    {
        IEnumerable<IBusinessRuleDescriptor> CompanyPreferenceRules { get; }

        IEnumerable<IBusinessRuleDescriptor> DefaultAccountsRules { get; }

        IIntCompanyPreferences CompanyPreferences { get; set; }
    }
}

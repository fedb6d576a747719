// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Presentation.PresentationEntities;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.ApplicationServices.Container;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class SuperannuationFundContainer : ISuperannuationFundContainer
    {
        public bool FailedToLoadSuperProducts { get; set; }

        public IEnumerable<ISuperannuationProduct> SuperannuationProducts { get; set; }

        public IEnumerable<IElectronicServiceAddress> ElectronicServiceAddresses { get; set; }
        public ISuperannuationFund SuperannuationFund { get; set; }
    }
}

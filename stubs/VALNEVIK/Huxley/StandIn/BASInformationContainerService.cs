// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The company's BAS (business activity statement) options: the stored ones, or monthly
    /// normal GST reporting for the current year when none are stored yet.
    /// </summary>
    public class BASInformationContainerService : AccountsContainerService<IBASInformationContainer>, IBASInformationContainerService
    {
        public BASInformationContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override IBASInformationContainer Load(int? id)
        {
            var options = Data.Single<IBASLinkOptions>(SetType.BASLinkOptionsSet) ?? Record.Create<IBASLinkOptions>(new Dictionary<string, object>
            {
                { nameof(IBASLinkOptions.GSTOption), BASGSTOption.NormalCalculation },
                { nameof(IBASLinkOptions.GSTReportingFreq), BASGSTReportinFreq.Monthly },
                { nameof(IBASLinkOptions.ReportingYear), (short)System.DateTime.Today.Year },
                { nameof(IBASLinkOptions.ReportingMonth), (short)System.DateTime.Today.Month },
            });
            return new BASInformationContainer
            {
                BASLinkOptions = options,
                BASInformationValidationRule = Enumerable.Empty<IBusinessRuleDescriptor>(),
            };
        }

        protected override IEnumerable<object> RecordsOf(IBASInformationContainer container)
        {
            yield return container.BASLinkOptions;
        }

        protected override void Save(IBASInformationContainer container)
        {
            Data.Save(SetType.BASLinkOptionsSet, container.BASLinkOptions);
        }
    }
}

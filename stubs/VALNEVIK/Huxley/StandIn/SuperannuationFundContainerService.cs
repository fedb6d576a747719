// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The superannuation fund screen's container: a stored fund or a new one, and, when asked,
    /// the register of super products and electronic service addresses. That register is an
    /// online service this program cannot reach, so loading it fails and the lists stay empty.
    /// A fund is stored once it has a name unique among the funds.
    /// </summary>
    public class SuperannuationFundContainerService : StandInService, ISuperannuationFundContainerService
    {
        public SuperannuationFundContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<ISuperannuationFundContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions, false);
        }

        public ICompositeObject<ISuperannuationFundContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return GetCompositeObjectById(objectSetVersions, id, false);
        }

        public ICompositeObject<ISuperannuationFundContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions, false);
        }

        public ICompositeObject<ISuperannuationFundContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id, bool loadSuperannuationProducts)
        {
            var fund = Data.Get<ISuperannuationFund>(SetType.SuperannuationFund, id);
            return fund == null ? null : Composite(objectSetVersions, fund, loadSuperannuationProducts);
        }

        public ICompositeObject<ISuperannuationFundContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions, bool loadSuperannuationProducts)
        {
            return Composite(objectSetVersions, Record.Create<ISuperannuationFund>(), loadSuperannuationProducts);
        }

        public bool ProcessContainer(ISuperannuationFundContainer container, out IEnumerable<IValidationResult> warnings)
        {
            var results = Validate(container.SuperannuationFund);
            warnings = results;
            if (results.Any())
            {
                return false;
            }
            Save(container.SuperannuationFund);
            return true;
        }

        public void ProcessContainer(ISuperannuationFundContainer container)
        {
            if (!Validate(container.SuperannuationFund).Any())
            {
                Save(container.SuperannuationFund);
            }
        }

        /// <summary>
        /// The fund needs a name no other fund has.
        /// </summary>
        private IList<IValidationResult> Validate(ISuperannuationFund fund)
        {
            var results = new List<IValidationResult>();
            ValidationFinding.RequireText(results, fund, nameof(ISuperannuationFund.Description), fund.Description);
            if (results.Count == 0 && Data.List<ISuperannuationFund>(SetType.SuperannuationFund).Any(f => f.Id != fund.Id && string.Equals(f.Description?.Trim(), fund.Description.Trim(), System.StringComparison.OrdinalIgnoreCase)))
            {
                results.Add(ValidationFinding.Error(fund, nameof(ISuperannuationFund.Description), RuleCode.NotUnique));
            }
            return results;
        }

        private void Save(ISuperannuationFund fund)
        {
            Record.Set(fund, "Id", Data.Save(SetType.SuperannuationFund, fund));
        }

        private ICompositeObject<ISuperannuationFundContainer> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, ISuperannuationFund fund, bool loadSuperannuationProducts)
        {
            var container = new SuperannuationFundContainer
            {
                SuperannuationFund = fund,
                FailedToLoadSuperProducts = loadSuperannuationProducts,
                SuperannuationProducts = Enumerable.Empty<ISuperannuationProduct>(),
                ElectronicServiceAddresses = Enumerable.Empty<IElectronicServiceAddress>(),
            };
            return CompositeBuilder.Build<ISuperannuationFundContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }
    }
}

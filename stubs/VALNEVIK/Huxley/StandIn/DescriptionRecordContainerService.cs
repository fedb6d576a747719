// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The screens that keep a list of records known by a description (comments, referral
    /// sources, shipping and payment methods): the container holds the record being edited, new
    /// or stored, and the summaries of all stored ones. A record needs a description.
    /// </summary>
    public abstract class DescriptionRecordContainerService<TContainer, TRecord, TSummary> : StandInService
        where TContainer : class, IObjectContainer
        where TRecord : class, IBusinessObject
        where TSummary : class
    {
        protected DescriptionRecordContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        /// <summary>
        /// Where the records are stored.
        /// </summary>
        protected abstract SetType Set { get; }

        protected abstract TContainer NewContainer(TRecord record, IList<TSummary> summaries);

        protected abstract TRecord RecordOf(TContainer container);

        public ICompositeObject<TContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Composite(objectSetVersions, null);
        }

        public ICompositeObject<TContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var record = Data.Get<TRecord>(Set, id);
            return record == null ? null : Composite(objectSetVersions, record);
        }

        public ICompositeObject<TContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Composite(objectSetVersions, Record.Create<TRecord>());
        }

        public bool ProcessContainer(TContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Validate(RecordOf(container));
            if (warnings.Any())
            {
                return false;
            }
            Data.Save(Set, RecordOf(container));
            return true;
        }

        /// <summary>
        /// Saves when nothing breaks a rule.
        /// </summary>
        public void ProcessContainer(TContainer container)
        {
            ProcessContainer(container, out _);
        }

        private IList<IValidationResult> Validate(TRecord record)
        {
            var results = new List<IValidationResult>();
            ValidationFinding.RequireText(results, record, "Description", Record.Get<string>(record, "Description"));
            return results;
        }

        private ICompositeObject<TContainer> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, TRecord record)
        {
            var summaries = Data.List<TRecord>(Set)
                .OrderBy(r => Record.Get<string>(r, "Description"))
                .Select(Record.Project<TSummary>)
                .ToList();
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, NewContainer(record, summaries), false, out _);
        }
    }
}

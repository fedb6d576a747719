// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The screens that keep a list of records known by a description (comments, referral
    /// sources, shipping and payment methods): the container holds the record being edited, new
    /// or stored, and the summaries of all stored ones. A record needs a description.
    /// </summary>
    public abstract class DescriptionRecordContainerService<TContainer, TRecord, TSummary> : StandInContainerService<TContainer>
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

        protected override TContainer Load(int? id)
        {
            var record = id.HasValue ? Data.Get<TRecord>(Set, id.Value) : null;
            return id.HasValue && record == null ? null : Container(record);
        }

        protected override TContainer LoadNew()
        {
            return Container(Record.Create<TRecord>());
        }

        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            var results = new List<IValidationResult>();
            if (entity is TContainer container)
            {
                var record = RecordOf(container);
                ValidationFinding.RequireText(results, record, "Description", Record.Get<string>(record, "Description"));
            }
            return results;
        }

        protected override void Save(TContainer container)
        {
            Data.Save(Set, RecordOf(container));
        }

        private TContainer Container(TRecord record)
        {
            var summaries = Data.List<TRecord>(Set)
                .OrderBy(r => Record.Get<string>(r, "Description"))
                .Select(Record.Project<TSummary>)
                .ToList();
            return NewContainer(record, summaries);
        }
    }
}

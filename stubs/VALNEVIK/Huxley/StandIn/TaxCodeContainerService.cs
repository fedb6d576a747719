// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// One tax code for the tax code screen.
    /// </summary>
    public class TaxCodeContainerService : AccountsContainerService<ITaxCodeContainer>, ITaxCodeContainerService
    {
        public TaxCodeContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        /// <summary>
        /// A new code is a GST code until the user picks another type: a consolidated one (the
        /// first type) needs the codes it is made of.
        /// </summary>
        protected override ITaxCodeContainer Load(int? id)
        {
            return new TaxCodeContainer
            {
                TaxCode = id.HasValue && id.Value != 0 ? Data.Get<ITaxCode>(SetType.TaxCodeSet, id.Value)
                    : Record.Create<ITaxCode>(new Dictionary<string, object> { { nameof(ITaxCode.CodeType), TaxCodeType.Gst } }),
            };
        }

        protected override IEnumerable<object> RecordsOf(ITaxCodeContainer container)
        {
            yield return container.TaxCode;
        }

        protected override void Save(ITaxCodeContainer container)
        {
            Data.Save(SetType.TaxCodeSet, container.TaxCode);
        }
    }
}

// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Named company properties stored in the file.
    /// </summary>
    public class CompanyPropertyService : StandInService, ICompanyPropertyService
    {
        public CompanyPropertyService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IEntity GetProperty(KnownCompanyProperty property)
        {
            return GetPropertyByName(property.ToString());
        }

        /// <summary>
        /// A copy of the stored property, so changes count only once updated; null when not stored.
        /// </summary>
        public IEntity GetPropertyByName(string name)
        {
            return Record.Copy(Data.GetProperty(name) as IEntity);
        }

        public ICompanyPropertyBool GetNewCompanyPropertyBool(string name, bool value)
        {
            var property = Record.Create<ICompanyPropertyBool>();
            property.Name = name;
            property.Value = value;
            return property;
        }

        public void InsertProperty(IEntity property)
        {
            Data.SetProperty(Record.Get<string>(property, "Name"), Record.Copy(property));
        }

        public void UpdateProperty(IEntity property)
        {
            Data.SetProperty(Record.Get<string>(property, "Name"), Record.Copy(property));
        }
    }
}

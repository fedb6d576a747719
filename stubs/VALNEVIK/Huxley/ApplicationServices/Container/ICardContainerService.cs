// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Core;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface ICardContainerService : IObjectContainerBusinessService<ICardContainer>
    {
        /// <summary>
        /// How many records refer to each of the given values of the named field.
        /// </summary>
        Dictionary<string, int> GetCount(string fieldName, List<string> values);

        ICompositeObject<ICardContainer> GetContainerObjectByType(IEnumerable<IObjectSetVersion> objectSetVersions, CardType cardType, int id);

        ICompositeObject<ICardContainer> GetCompositeObjectNewContainerByType(IEnumerable<IObjectSetVersion> objectSetVersions, CardType cardType);

        IEmployeePayrollDetails GetEmployeePayrollDetails(int id);

        /// <summary>
        /// Validates and saves; false when validation stopped the save. The saved card's id comes back.
        /// </summary>
        bool ProcessContainer(ICardContainer container, out IEnumerable<IValidationResult> warnings, out int savedCardId);

        void ProcessContainer(ICardContainer container, out int savedCardId);
    }
}

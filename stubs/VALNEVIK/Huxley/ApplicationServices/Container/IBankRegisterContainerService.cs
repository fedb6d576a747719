// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Banking.Helpers;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IBankRegisterContainerService : IObjectContainerProcessService<IBankRegisterContainer>
    {
        /// <summary>
        /// The account part of the register for the given account.
        /// </summary>
        IAccountContainer SetupAccountContainerById(int accountId);

        /// <summary>
        /// Validates a recurring template without saving it.
        /// </summary>
        IList<IValidationResult> ValidateSpendMoneyTemplate(ISpendMoneyHelperObject helperObject);

        IList<IValidationResult> ValidateReceiveMoneyTemplate(IReceiveMoneyHelperObject helperObject);

        /// <summary>
        /// The number of records for each of the given uids.
        /// </summary>
        Dictionary<string, int> GetCount(List<string> uids);
    }
}

// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The accounts of the chart of accounts.
    /// </summary>
    public class AccountService : StandInService, IAccountService, IValidator
    {
        public AccountService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IAccount GetItemById(int id)
        {
            return Data.Get<IAccount>(SetType.AccountSet, id);
        }

        public IAccountBankDetail GetNewAccountBankDetail()
        {
            return Record.Create<IAccountBankDetail>(new Dictionary<string, object> { { nameof(IAccountBankDetail.BankDetails), Record.Create<IBankingDetails>() } });
        }

        public IEnumerable<IValidationResult> Validate(object entity)
        {
            return AccountsRules.Validate(Data, entity);
        }

        public IEnumerable<IValidationResult> Validate(object entity, IEnumerable<string> propertyNames)
        {
            return AccountsRules.Validate(Data, entity, propertyNames);
        }

        public IEnumerable<IBusinessRuleDescriptor> GetValidationRules(Type entityType)
        {
            return Enumerable.Empty<IBusinessRuleDescriptor>();
        }
    }
}

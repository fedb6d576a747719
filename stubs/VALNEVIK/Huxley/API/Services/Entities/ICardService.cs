// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Presentation.PresentationEntities;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.API.Services.Entities
{
    public interface ICardService : IBusinessObjectService<ICard>, IValidator
    {
        /// <summary>
        /// A new custom field value, not yet attached to any card.
        /// </summary>
        ICardCustomFieldValue GetNewCardCustomFieldValue();

        /// <summary>
        /// The stored image of the card, or null when it has none.
        /// </summary>
        ICardImage GetCardImage(int cardId);

        /// <summary>
        /// A new empty image for the card.
        /// </summary>
        ICardImage GetNewCardImage(int cardId);

        /// <summary>
        /// A new empty address.
        /// </summary>
        IAddress GetNewAddress();

        IEmployeePayAllocation GetNewEmployeePayAllocation();
    }
}

// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// The employees a superannuation choice form can be printed for, with their funds.
    /// </summary>
    public interface IPrintSuperannuationChoiceFormContainer : IObjectContainer
    {
        bool IncludeInactiveEmployees { get; set; }
    
        IList<IEmployeeSuperFundSummary> Employees { get; set; }
    }
}

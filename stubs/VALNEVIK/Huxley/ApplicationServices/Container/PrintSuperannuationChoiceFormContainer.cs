// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class PrintSuperannuationChoiceFormContainer : IPrintSuperannuationChoiceFormContainer
    {
        public bool IncludeInactiveEmployees { get; set; }
    
        public IList<IEmployeeSuperFundSummary> Employees { get; set; } = new List<IEmployeeSuperFundSummary>();
    }
}

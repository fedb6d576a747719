/*
 * Process-style context for the personalised letters advanced search. It derives from
 * UIContextProcessContainer rather than the business container base, takes only a company file,
 * and its one override returns a new, empty CreatePersonalisedLettersAdvancedSearchContainer on
 * each call.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
    using VALNEVIK.Huxley.ApplicationServices.Container;
    using VALNEVIK.Huxley.ApplicationServices.Container.API;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Context.Base;

    public class CreatePersonalisedLettersAdvancedSearchContext : UIContextProcessContainer<ICreatePersonalisedLettersAdvancedSearchContainer, ICreatePersonalisedLettersAdvancedSearchContainerService>
    {
        public CreatePersonalisedLettersAdvancedSearchContext(IUICompanyFile cf)
            :base(cf)
        { 
          
        }

        protected override ICreatePersonalisedLettersAdvancedSearchContainer GetEmptyContainer()
        {
            return new CreatePersonalisedLettersAdvancedSearchContainer();
        }

    }
}

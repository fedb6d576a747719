using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities.Reflection;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.CustomLists
{
    /// <summary>
    /// Summary description for UICustomListValueLookup.
    /// </summary>
    public class UICustomListValueLookup : UIObject<ICustomListValueLookup>, IDomainObjectLookup
    {
        #region Fields

        private UICustomListValue _domainObject;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UICustomListValueLookup"/> class.
        /// </summary>
        /// <param name="customListValueLookup">The customListValueLookup.</param>
        public UICustomListValueLookup(ICustomListValueLookup customListValueLookup)
            : base(customListValueLookup)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether CheckState.
        /// </summary>
        public bool CheckState { get; set; }

        #endregion

        #region IDomainObjectLookup Members

        /// <summary>
        /// Gets the UIObject (Ui Wrapper object) from a lookup
        /// </summary>
        /// <returns>
        /// The <see cref="IUIEntity"/>.
        /// </returns>
        public IUIEntity GetUIEntityFromLookup()
        {
            // Built on first request and cached; later calls return the same wrapper even if the
            // value changes in storage.
            if (_domainObject == null)
            {
                // Loads the full custom list value by this lookup's Id through the value service.
                _domainObject = this.BuildUIObject<IIntCustomListValueService, ICustomListValue, UICustomListValue>(BusinessObject.Id);
            }
            return _domainObject;
        }
        
        /// <summary>
        /// Gets Id.
        /// </summary>
        public int Id
        {
            get { return BusinessObject.Id; }
        }
        
        /// <summary>
        /// Gets Value.
        /// </summary>
        public string Value
        {
            get { return BusinessObject.Value; }
        }

        /// <summary>
        /// Gets CustomListID.
        /// </summary>
        public int CustomListID
        {
            get { return BusinessObject.CustomListID; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The get identity.
        /// </summary>
        /// <returns></returns>
        public override int? GetIdentity()
        {
            // The lookup's identity is the id of the value it points to.
            return this.Id;
        }

        #endregion
    }
}

/*
 * Wraps an IExportCardCriteria business object for the UI, exposing its identifiers, postcode and
 * three custom list values. Text fields pass straight through; the custom list fields are held as
 * numeric ids, so reads resolve each id through a newly created service and writes keep only the
 * id.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.ImportExport
{
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.API.Services.Helpers.ImportExportService;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.CustomLists;

    public class UIExportCardCriteria: UIExportCriteria, IUIObject<IExportCardCriteria>
    {
        public UIExportCardCriteria(IExportCardCriteria entity): base(entity)
        {
        }

        /// <summary>
        /// Typed overload that hands the card criteria to the base injection method.
        /// </summary>
        public void InjectBusinessObject(IExportCardCriteria businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public new IExportCardCriteria BusinessObject
        {
            // The as cast yields null if the wrapped object is another criteria type, and every
            // property below would then throw NullReferenceException.
            get => base.BusinessObject as IExportCardCriteria;
        }

        public string Identifiers
        {
            get => BusinessObject.Identifiers;
            set => BusinessObject.Identifiers = value;
        }

        public string Postcode
        {
            get => BusinessObject.Postcode;
            set => BusinessObject.Postcode = value;
        }

        /// <summary>
        /// Created anew on each access by casting Context to IServiceCreator, which throws
        /// InvalidCastException if Context does not implement it.
        /// </summary>
        public ICustomListValueService CustomListValueService => ((IServiceCreator)Context).CreateService<ICustomListValueService>(false);
        public UICustomListValue CustomListValue1
        {
            get => BuildUIObject<ICustomListValue, UICustomListValue>(CustomListValueService.GetItemById(BusinessObject.CustomListValue1));
            // Only the Id is kept, and assigning null stores 0.
            set => BusinessObject.CustomListValue1 = value != null ? value.Id : 0;
        }
        public UICustomListValue CustomListValue2
        {
            get => BuildUIObject<ICustomListValue, UICustomListValue>(CustomListValueService.GetItemById(BusinessObject.CustomListValue2));
            set => BusinessObject.CustomListValue2 = value != null ? value.Id : 0;
        }
        public UICustomListValue CustomListValue3
        {
            get => BuildUIObject<ICustomListValue, UICustomListValue>(CustomListValueService.GetItemById(BusinessObject.CustomListValue3));
            set => BusinessObject.CustomListValue3 = value != null ? value.Id : 0;
        }
    }
}

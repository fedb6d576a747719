/*
 * Wraps an ISendToAccountantSettings business object for the UI. Most properties read and write
 * straight through to that object: fiscal year, reporting months, the 13-period flag, option and
 * action, file names and email fields. The accountant card is handled two ways.
 * LinkAccountantCardId holds the raw id. Card holds a lookup built lazily from that id, and
 * setting Card writes its id back, so the facade and business object agree after a Card
 * assignment. IsBasGenerated is the one value kept only on the facade.
 */
using VALNEVIK.Huxley.API.Services.Entities;

using System;
using VALNEVIK.Huxley.API.Services.Helpers.SendToAccountant;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;

namespace VALNEVIK.Huxley.UI.Model.Facades.SendToAccountant
{
	public class UISendToAccountantSettings: UIObject<ISendToAccountantSettings>
    {
        /// <summary>
        /// Cached lookup behind Card. It is built on the first read of Card and replaced by the
        /// Card setter. It is not refreshed when LinkAccountantCardId is set directly.
        /// </summary>
        private UICardLookup _card;

        public UISendToAccountantSettings(ISendToAccountantSettings entity)
            : base(entity)
        {
        }

        /// <summary>
        /// Held only on this facade. Unlike the other properties, it is not read from or written to
        /// the business object.
        /// </summary>
        public bool IsBasGenerated { get; set; }

        public int SelectedFY
        {
            get { return _businessObject.SelectedFY; }
            set { _businessObject.SelectedFY = value; }
        }


        public int StartReportingMonth
        {
            get { return BusinessObject.StartReportingMonth; }
            set { BusinessObject.StartReportingMonth = value; }
        }

        public int EndReportingMonth
        {
            get { return BusinessObject.EndReportingMonth; }
            set { BusinessObject.EndReportingMonth = value; }
        }

        public bool Is13Period
        {
            get { return BusinessObject.Is13Period; }
            set { BusinessObject.Is13Period = value; }
        }

        public VALNEVIK.Huxley.API.Services.Helpers.ImportExportService.SendToAccountantOption InformationRequired
        {
            get { return BusinessObject.InformationRequired; }
            set { BusinessObject.InformationRequired = value; }
        }

        public int? LinkAccountantCardId
        {
            get { return BusinessObject.LinkAccountantCardId; }
            set { BusinessObject.LinkAccountantCardId = value; }
        }

        public string MyeFileName
        {
            get { return BusinessObject.MyeFileName; }
            set { BusinessObject.MyeFileName = value; }
        }

        public string ZipFileName
        {
            get { return BusinessObject.ZipFileName; }
            set { BusinessObject.ZipFileName = value; }
        }

        public string EmailAddress
        {
            get { return BusinessObject.EmailAddress; }
            set { BusinessObject.EmailAddress = value; }
        }

        public string Subject
        {
            get { return BusinessObject.Subject; }
            set { BusinessObject.Subject = value; }
        }

        public string Message
        {
            get { return BusinessObject.Message; }
            set { BusinessObject.Message = value; }
        }

        public VALNEVIK.Huxley.API.Services.Helpers.ImportExportService.SendToAccountantAction Action
        {
            get { return BusinessObject.Action; }
            set { BusinessObject.Action = value; }
        }

        /// <summary>
        /// Each read calls Context.CreateService for IIntCardService and returns the result as
        /// ICardService; nothing is cached here.
        /// </summary>
        public ICardService CardService
        {
            get { return Context.CreateService<IIntCardService>(); }
        }

        /// <summary>
        /// Mapped to the LinkAccountantCardId business property. The getter builds the lookup from
        /// the stored id only while the cache is empty. With no id it returns null and tries again
        /// on the next read; once built, the cached lookup is returned until the setter replaces
        /// it.
        /// </summary>
        [BusinessEntityPropertyMapping("LinkAccountantCardId")]
        public UICardLookup Card
        {
            get
            {
                if (_card == null)
                {
                    if (LinkAccountantCardId.HasValue)
                    {
                        _card = BuildLookup<UICardLookup, VALNEVIK.Huxley.Presentation.API.PresentationEntities.ICardLookup>(LinkAccountantCardId);
                    }
                }
                return _card;
            }
            set
            {
                _card = value;
                // Clearing the card stores null, so the id's HasValue is false
                // after a clear.
                BusinessObject.LinkAccountantCardId = value != null ? (int?)value.Id : null;
            }
        }
    }
}

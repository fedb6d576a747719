/*
 * Read-only UI view of one cloud company file entry. It passes the entry's display name, company
 * name, serial number and last-accessed time straight through from the CloudFileDisplayInfo, and
 * adds a product level taken from the current context.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Collaboration
{
    using System;

    using VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Utilities;

    public class UIFindOnlineFiles : UIObject<CloudFileDisplayInfo>
    {
        public UIFindOnlineFiles(CloudFileDisplayInfo busObj)
            : base(busObj)
        {
        }

        public string CompanyFileName
        {
            get
            {
                return BusinessObject.DisplayName;
            }
        }

        public string CompanyName
        {
            get
            {
                return BusinessObject.CompanyName;
            }
        }

        public string SerialNumber
        {
            get
            {
                return BusinessObject.SerialNumber;
            }
        }

        public string ProductLevel
        {
            get
            {
                // ProductLevel does not come from the file entry: it is the localised text of the
                // context's product code, so every row shows the same value while that profile is
                // unchanged.
                var profile = Context.ProductProfile;
                return Context.ProductProfile.ProductCode.GetLocalisedText(profile);
            }
        }

        public DateTime? LastOpenDate
        {
            get
            {
                // Nullable, so a row can show no last-opened date when the entry has none.
                return BusinessObject.LastAccessed;
            }
        }
    }
}

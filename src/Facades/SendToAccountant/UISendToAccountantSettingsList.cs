/*
 * A typed list of UISendToAccountantSettings facades over ISendToAccountantSettings objects,
 * created empty or from a sequence handed to the UIObjectList base.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.SendToAccountant
{
	public class UISendToAccountantSettingsList : VALNEVIK.Huxley.UI.Model.Facades.Base.UIObjectList<UISendToAccountantSettings, VALNEVIK.Huxley.API.Services.Helpers.SendToAccountant.ISendToAccountantSettings>
    {
        public UISendToAccountantSettingsList()
        {
        }

        /// <summary>
        /// Passes the settings sequence to the UIObjectList base, which pairs them with the facade
        /// type.
        /// </summary>
        public UISendToAccountantSettingsList(System.Collections.Generic.IEnumerable<VALNEVIK.Huxley.API.Services.Helpers.SendToAccountant.ISendToAccountantSettings> list)
            : base(list)
        {
        }
    }
}

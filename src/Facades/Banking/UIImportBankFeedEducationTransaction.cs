/*
 * Holds an import file path and an account lookup; only the path can be set from outside, and
 * AccountLookup returns a private field that has no setter.
 */
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
	internal class UIImportBankFeedEducationTransaction : UIObject, IUIImportBankFeedEducationTransaction
	{
		private string _ImportFilePath;
		public string ImportFilePath { get { return _ImportFilePath; } set { _ImportFilePath = value; } }

		private UIAccountLookup _accountLookup;

		public UIAccountLookup AccountLookup { get { return _accountLookup; } }
	}
}

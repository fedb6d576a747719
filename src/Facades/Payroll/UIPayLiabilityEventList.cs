using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.Model.Facades.Base;


namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{
	/// <summary>
	/// UIPayLiabilityEventList class
	/// </summary>
	internal class UIPayLiabilityEventList : UIEntityList<UIPayLiabilityEvent, IPayLiabilityEvent>
	{
		#region Constructors

		/// <summary>
		/// Creates a UILPayLiabilityEventList instance
		/// </summary>
		public UIPayLiabilityEventList()
		{
		}

		/// <summary>
		/// Creates a UILPayLiabilityEventList instance
		/// </summary>
		public UIPayLiabilityEventList(IEnumerable<IPayLiabilityEvent> list)
			: base(list)
		{
		}

		#endregion
	}
}

/*
 * Wraps an IBusinessObject for the UI, exposing its Id, IsNew flag and the object itself.
 * GetIdentity returns the Id, so list lookups by identity match entities on it.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Base {
	public abstract class UIEntity<T> : UIObject<T>, IUIEntity<T> where T : class, IBusinessObject
    {
		protected UIEntity() { }
		protected UIEntity(T businessObject) : base(businessObject) { }

		public int Id { get { return BusinessObject.Id; } }
		public bool IsNew { get { return BusinessObject.IsNew; } }
		public T Source { get { return BusinessObject; } }

		public override int? GetIdentity() {
			return Id;
		}
    }
}

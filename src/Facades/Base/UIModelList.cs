/*
 * Binding list that builds one UI wrapper per business object through the UIObj constructor taking
 * a single IBusObj, then gives each wrapper the list's context. ReloadItems clears and refills
 * with change events off, then raises one Reset notification. SetContext updates current items;
 * items added later get the context in SetupUIModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.Utilities;
using System.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Base {
	public class UIModelList<UIObj, IBusObj> : BindingList<UIObj>, IUIModelList<UIObj, IBusObj>
		where UIObj : class, IUIObject<IBusObj> where IBusObj : class {

		public UIModelList() { }

		public UIModelList(IEnumerable<IBusObj> list) {
			ReloadItems(list);
		}
		public UIModelList(IList<IBusObj> list) {
			ReloadItems(list);
		}

		private IUIContext _context;
		protected IUIContext Context {
			get { return _context; }
		}


		public void SetContext(IUIContext context) {
			_context = context;
			// Items already in the list get the new context here; items added later receive it in
			// SetupUIModel.
			Items.ForEach(x => x.SetContext(context));
		}

		protected virtual void SetupUIModel(IUIObject busObject) {
			if (busObject == null) return;
			if (_context != null) busObject.SetContext(_context);
		}

		public virtual void ReloadItems(IList<IBusObj> source) {
			ReloadItems(source.AsEnumerable());
		}

		public void ReloadItems(IEnumerable<IBusObj> source) {
			// With events off, bound controls see one Reset from InvokeListChanged instead of one
			// notification for the Clear and for each Add.
			RaiseListChangedEvents = false;
			Clear();
			foreach (IBusObj busObject in source) AddItemToList(busObject);
			RaiseListChangedEvents = true;
			InvokeListChanged();
		}

		private ConstructorInfo _prevCtor = null;
		protected virtual void AddItemToList(IBusObj item) {
			UIObj newItem;
			// The constructor lookup runs once and is reused for every later item; UIObj must have
			// a public constructor taking one IBusObj, or the Invoke below has nothing to call.
			if (_prevCtor == null) {
				Type UIObjType = typeof(UIObj);
				_prevCtor = UIObjType.GetConstructor(new Type[] { typeof(IBusObj) });
			}
			newItem = _prevCtor.Invoke(new object[] { item }) as UIObj;
			SetupUIModel(newItem);
			base.Add(newItem);
		}

		public void InvokeListChanged() {
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
		}

		public virtual void Cleanup() { }

		public UIObj GetObjectByIdentity(int? identityToFind) {
			// A null identity matches nothing; otherwise the first item whose non-null GetIdentity
			// equals the value is returned, or null if none does.
			if (!identityToFind.HasValue) return null;
			return this.Where(x => x.GetIdentity() != null && x.GetIdentity().Equals(identityToFind)).FirstOrDefault();
		}

		public virtual void ResetList() {
			Clear();
		}
	}
}

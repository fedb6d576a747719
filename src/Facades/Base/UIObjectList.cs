using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Base
{
    /// <summary>
    /// Keeps a UI list of wrappers and the underlying business list in step; inserts, sets, removes
    /// and clears are mirrored onto _objectList.
    /// </summary>
    public class UIObjectList<UIObj, IBusObj> : UIModelList<UIObj, IBusObj>, IUIObjectList<UIObj, IBusObj>
        where UIObj : class, IUIObject<IBusObj> where IBusObj : class
    {
        /// <summary>
		/// This property indicates an event that is intended to be raised when a "UIObject" in the "DynamicList" has changed. That event does not pertain to "ListChanged" (i.e.: Insert, Delete). Rather it pertains to a property on a UIObject. An INotifyPropertyChanged only exists on a UIObject not on a DynamicList which a UIObject would be in a wrapped by.
		/// </summary>
		public event UIPropertyChangedEventHandler UIPropertyChanged;

        protected IList<IBusObj> _objectList;

        /// <summary>
        /// This is only used when the validators need to be set after the UIObjectList has been constructed. Otherwise just request a UIObject list with a BIZ Validator
        /// </summary>
        private IValidator _validationService;
        /// <summary>
        /// Until ReloadItems runs, inserts, sets and clears are not mirrored to _objectList, so
        /// items loaded by the base constructors are not added to the source list twice.
        /// </summary>
        private bool _initialised;
     
        public UIObjectList() : base()
        {
        }
        public UIObjectList(IEnumerable<IBusObj> objectList): base(objectList)
        {
        }

        public UIObjectList(IList<IBusObj> objectList) : base(objectList)
        {
        }

        /// <summary>
        /// This was put in for the case where you want to create a generic component, but then you need to overwrite the list of objects. This is not generally good practice to do, but for sake of simplicity at this point it was put in.
        /// It resets the _objectList variable in the UIObjectList.
        /// </summary>
        public override void ReloadItems(IList<IBusObj> source)
        {
            // Set before base.ReloadItems so the business list exists during the reload, while
            // _initialised is still false so the reload does not write items back into source.
            this._objectList = source;
            _initialised = false;

            base.ReloadItems(source);
            _initialised = true;
        }

        public virtual void InjectBusinessObjectList(IList<IBusObj> source)
        {
            // Pairs wrappers and business objects by position; source must have at least as many
            // items as this list or ElementAt throws.
            if (source == null || source.Count == 0) return;

            for (var i = 0; i < this.Count(); i++)
            {
                this.ElementAt(i).InjectBusinessObject(source.ElementAt(i));
            }

            this._objectList = source;
        }
        protected override void AddItemToList(IBusObj item)
        {
            UIObj uiObj;
            var uiType = GetNewUIObjectType(item);
            // Only a strict subclass returned by GetNewUIObjectType is used, so an override cannot
            // make the list hold an unrelated type.
            if (uiType != typeof(UIObj) && uiType.IsSubclassOf(typeof(UIObj)))
            {
                uiObj = (UIObj)Activator.CreateInstance(uiType, item);
            }
            else
            {
                uiObj = (UIObj)Activator.CreateInstance(typeof(UIObj), item);
            }

            if (uiObj != null && AllowedToIncludeInList(uiObj))
            {
                this.Add(uiObj);
            }
        }

        /// <summary>
        /// Used to determine whether or not this object should be added to the list. This can be overridden in descendant classes. eg. when a contact was archived, then there is no need to display them in the UI... so this would return false.
        /// </summary>
        /// <param name="uiObject"></param>
        /// <returns></returns>
        protected virtual bool AllowedToIncludeInList(UIObj uiObject)
        {
            return true;
        }

        /// <summary>
        /// This is used for adding an object directly into the UIModelList. You typically wouldn't do this when you are injecting a business object into the UIPlusObjectList, since it should create the corrct UIObject type associate to the business object injected. But if you are not injecting a business object into your list you will typically need to override GetNewBusinessObject. That method is used to create a default busines object for your list, unless otherwise you create another method that internally calls base.InsertItem(0, yourUIObject).
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        protected override void InsertItem(int index, UIObj item)
        {
            IBusObj busObj;
            // A null item or an empty wrapper gets a business object from GetNewBusinessObject,
            // which is null unless overridden.
            if (item == null || item.BusinessObject == null)
            {
                busObj = GetNewBusinessObject();
            }
            else
            {
                busObj = item.BusinessObject;
            }

            //This is in can occur when a wrapped UIObj is inserted manually into a list e.g. Collection.Insert
            UIObj uiObj;
            var uiType = GetNewUIObjectType(busObj);
            // A plain UIObj wrapper is rebuilt as the more specific subtype when one applies; an
            // item that is already a subtype is kept as given.
            if (item == null || (item.GetType() == typeof(UIObj) && uiType != typeof(UIObj) && uiType.IsSubclassOf(typeof(UIObj))))
            {
                uiObj = (UIObj)Activator.CreateInstance(uiType, busObj);
            }
            else
            {
                uiObj = item;
            }

            if (uiObj.BusinessObject == null)
            {
                uiObj.InjectBusinessObject(busObj);
            }

            // A wrapper rejected by AllowedToIncludeInList is not shown, and its business object
            // is not inserted into _objectList below either, so the two lists stay aligned.
            var allowed = AllowedToIncludeInList(uiObj);
            if (allowed)
            {
                base.InsertItem(index, uiObj);
            }

            //base is used to insert item into UI list above. We want to deal with the business object also, independently.
            //We would otherwise if this in just a UIObjectList<>, ensure that the preferred business list of SOMEOBJECTNAME(not UIObj)
            if(allowed && _initialised && _objectList!=null)
            {
                _objectList.Insert(index, busObj);
            }

            SetupUIModel(uiObj);
        }

        protected override void SetItem(int index, UIObj item)
        {
            base.SetItem(index, item);
            // Business list replacement uses the same index, which assumes both lists are still
            // aligned.
            if (_initialised && _objectList != null)
            {
                _objectList[index] = item.BusinessObject;
            }
        }

        protected override void RemoveItem(int index)
        {
            // Removal from the business list is by reference to the wrapper's object rather than
            // by index; SingleOrDefault throws if that object appears more than once.
            if (_objectList != null)
            {
                var uiObj = this.ElementAtOrDefault(index) as IUIObject<IBusObj>;
                if (uiObj != null)
                {
                    var destObj = _objectList.SingleOrDefault(x => x == uiObj.BusinessObject);
                    if (destObj != null)
                        _objectList.Remove(destObj);
                }
            }

            // The base removal runs last because the wrapper is read from this list by index
            // first.
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            if (_initialised && _objectList != null)
            {
                _objectList.Clear();
            }
        }

        protected virtual IBusObj GetNewBusinessObject()
        {
            return default(IBusObj);
        }

        protected virtual Type GetNewUIObjectType(IBusObj businessObject)
        {
            return typeof(UIObj);
        }

        private void DomainObject_UIPropertyChanged(object sender, UIPropertyChangedEventArgs e)
        {
            if (UIPropertyChanged == null) return;
            UIPropertyChanged(this, e);
        }

        /// <summary>
        /// Every wrapper entering the list gets the late-set validator and forwards its property
        /// changes through UIPropertyChanged.
        /// </summary>
        protected override void SetupUIModel(IUIObject busObject)
        {
            base.SetupUIModel(busObject);

            if (busObject==null)
                return;
            if(_validationService != null)
                busObject.SetValidator(_validationService);
            busObject.UIPropertyChanged += DomainObject_UIPropertyChanged;
        }

        /// <summary>
        /// This is useful if you would like to setup the outgoing services after the UIObjectList is contstructed. Otherwise just provide an outgoing service to the constructor of the UIObjectList
        /// </summary>
        /// <param name="validator"></param>
        public void SetValidator(IValidator validator)
        {
            _validationService = validator;
            // Applies to items already in the list; items added later get it through SetupUIModel.
            Items.ForEach(x => x.SetValidator(validator));
        }

        /// <summary>
        /// This is here so that the composite list can access the protected ListChanged method of a UIObjectList.
        /// </summary>
        public void InvokeListChanged(ListChangedEventArgs e)
        {
            OnListChanged(e);
        }

        /// <summary>
        /// This is used to access the Validations group assigned to a UIObj in the UIObjectList. This us useful if you just need to know the rules without having an instantiated object and list. Just use the RS.Model.Framework.ModelUtils - RuleDescriptor as a response is how the UI obtains knowledge of what fields are manadatory etcetera. You may need to override this if your setup up requires it.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IUIBusinessRuleDescriptor> GetObjectRules()
        {
            //The following will bypass the Constructor and still enable us to call
            //AddValidationsRules on the UIObj which should not have business logic
            //in it.
            var uiObj = FormatterServices.GetUninitializedObject(typeof(UIObj)) as IUIObject;

            // GetUninitializedObject skips every constructor, so the rules must not depend on
            // fields a constructor would set.
            if(uiObj!=null)
            {
                this.SetupUIModel(uiObj);
                return uiObj.GetObjectRules();
            }
            return null;
        }

        public override void Cleanup()
        {
            // Handlers are dropped first so no listener is called while items are being cleaned
            // up.
            UIPropertyChanged = null;
            this.ForEach(uiObj=>uiObj.Cleanup());
            _objectList = null;
            _validationService = null;
            base.Cleanup();
        }

        public override void ResetList()
        {
            // Only the reference is dropped; the business list itself is not cleared.
            if (_initialised && _objectList != null)
            {
                _objectList = null;
            }
            base.ResetList();
        }
    }
}

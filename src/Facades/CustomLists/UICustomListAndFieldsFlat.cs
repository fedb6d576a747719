/*
 * Exposes the names of custom lists and custom fields for five groups (item, customer, supplier,
 * employee, personal), three of each, plus six price levels, as flat string properties a UI can
 * bind and validate. Each getter finds the entity in its injected sequence by index and returns
 * its Name. Each setter writes the new Name onto that entity, validates it and raises
 * ValidationStatusChanged with the first result. Validation combines an injected validator's
 * checks on Name with a duplicate-name check inside the same group. SetValidators must run before
 * any setter changes a name or any validation runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.CustomLists
{
	/// <summary>
	/// Implements IUIValidatable so the results for all 36 name properties can be gathered in one
	/// call; Context, used when wrapping validator failures, comes from the UIObject base.
	/// </summary>
	public class UICustomListAndFieldsFlat : UIObject, IUIValidatable
	{
		#region Fields

		/// <summary>
		/// One sequence per group, matched on ListIndex against CustomListIndexType values; each
		/// index must occur exactly once. Setters write Name onto the entities these sequences
		/// yield, and every lookup enumerates the sequence again.
		/// </summary>
		IEnumerable<ICustomList> m_itemCustomList;
		IEnumerable<ICustomList> m_supplierCustomList;
		IEnumerable<ICustomList> m_customerCustomList;
		IEnumerable<ICustomList> m_employeeCustomList;
		IEnumerable<ICustomList> m_personalCustomList;
		/// <summary>
		/// Custom field sequences per group, matched on FieldIndex; they are keyed by the same
		/// CustomListIndexType values as the lists.
		/// </summary>
		IEnumerable<ICustomField> m_itemCustomField;
		IEnumerable<ICustomField> m_supplierCustomField;
		IEnumerable<ICustomField> m_customerCustomField;
		IEnumerable<ICustomField> m_employeeCustomField;
		IEnumerable<ICustomField> m_personalCustomField;
		/// <summary>
		/// Price levels, matched on Index. The properties look them up through
		/// CustomFieldPriceLevelIndex, while GetValidationResults uses the literal indexes 1 to 6.
		/// </summary>
		IEnumerable<IPriceLevel> m_priceLevelCustomField;
		/// <summary>
		/// Assigned only through SetValidators. They validate Name on every changed entity, and
		/// they supply rules when none were injected.
		/// </summary>
		IValidator _customListValidator;
		IValidator _customFieldValidator;
		IValidator _priceLevelValidator;

		/// <summary>
		/// Raised by the setters only when a name actually changes, after validation, carrying the
		/// first validation result and false.
		/// </summary>
		public event ValidationStatusChangedHandler ValidationStatusChanged;

		/// <summary>
		/// Null means the rules are not loaded yet. The Get...Rules methods fill these lazily from
		/// the validators, and InjectValidationRules can preset them.
		/// </summary>
		IEnumerable<IBusinessRuleDescriptor> _customListRules = null;
		IEnumerable<IBusinessRuleDescriptor> _fieldRules = null;
		IEnumerable<IBusinessRuleDescriptor> _priceRules = null;



		#endregion

		#region Constructor

		/// <summary>
		/// The parameters come in customer, supplier, employee, personal, item order, which is not
		/// the order of the fields, so callers must follow the parameter order. The references are
		/// stored as given, with no null or content checks and no validation.
		/// </summary>
		public UICustomListAndFieldsFlat(
			IEnumerable<ICustomList> customerList,
			IEnumerable<ICustomList> supplierList,
			IEnumerable<ICustomList> employeeList,
			IEnumerable<ICustomList> personalList,
			IEnumerable<ICustomList> itemList,
			IEnumerable<ICustomField> customerField,
			IEnumerable<ICustomField> supplierField,
			IEnumerable<ICustomField> employeeField,
			IEnumerable<ICustomField> personalField,
			IEnumerable<ICustomField> itemField,
			IEnumerable<IPriceLevel> priceLevel
		)
		{
			m_itemCustomList = itemList;

			m_customerCustomList = customerList;

			m_supplierCustomList = supplierList;

			m_employeeCustomList = employeeList;

			m_personalCustomList = personalList;

			m_itemCustomField = itemField;

			m_customerCustomField = customerField;

			m_supplierCustomField = supplierField;

			m_employeeCustomField = employeeField;

			m_personalCustomField = personalField;

			m_priceLevelCustomField = priceLevel;
		}


		#endregion

		#region properties
		/// <summary>
		/// Each price-level property passes its own name as the last argument so validation results
		/// and events carry it. PriceLevelB through PriceLevelF follow the same pattern with their
		/// own index.
		/// </summary>
		public string PriceLevelA
		{
			get
			{
				return GetPriceLevelFieldName(m_priceLevelCustomField, CustomFieldPriceLevelIndex.LevelA);
			}
			set
			{
				SetPriceLevelFieldName(m_priceLevelCustomField, CustomFieldPriceLevelIndex.LevelA, value,"PriceLevelA");
			}
		}

		public string PriceLevelB
		{
			get
			{
				return GetPriceLevelFieldName(m_priceLevelCustomField, CustomFieldPriceLevelIndex.LevelB);
			}
			set
			{
				SetPriceLevelFieldName(m_priceLevelCustomField, CustomFieldPriceLevelIndex.LevelB, value, "PriceLevelB");
			}
		}

		public string PriceLevelC
		{
			get
			{
				return GetPriceLevelFieldName(m_priceLevelCustomField, CustomFieldPriceLevelIndex.LevelC);
			}
			set
			{
				SetPriceLevelFieldName(m_priceLevelCustomField, CustomFieldPriceLevelIndex.LevelC, value, "PriceLevelC");
			}
		}

		public string PriceLevelD
		{
			get
			{
				return GetPriceLevelFieldName(m_priceLevelCustomField, CustomFieldPriceLevelIndex.LevelD);
			}
			set
			{
				SetPriceLevelFieldName(m_priceLevelCustomField, CustomFieldPriceLevelIndex.LevelD, value, "PriceLevelD");
			}
		}

		public string PriceLevelE
		{
			get
			{
				return GetPriceLevelFieldName(m_priceLevelCustomField, CustomFieldPriceLevelIndex.LevelE);
			}
			set
			{
				SetPriceLevelFieldName(m_priceLevelCustomField, CustomFieldPriceLevelIndex.LevelE, value, "PriceLevelE");
			}
		}

		public string PriceLevelF
		{
			get
			{
				return GetPriceLevelFieldName(m_priceLevelCustomField, CustomFieldPriceLevelIndex.LevelF);
			}
			set
			{
				SetPriceLevelFieldName(m_priceLevelCustomField, CustomFieldPriceLevelIndex.LevelF, value, "PriceLevelF");
			}
		}




		/// <summary>
		/// Throws when the group is null or holds fewer entries than CustomListIndexType has
		/// values. If the enum had three values, a group of two lists would throw. Only the count
		/// is checked, not whether the indexes are distinct.
		/// </summary>
		private void CheckCustomListExists(IEnumerable<ICustomList> customList)
		{
			if (customList == null || customList.Count() < Enum.GetValues(typeof (CustomListIndexType)).Length)
			{
				throw new ApplicationException("No default custom lists");
			}
		}

		/// <summary>
		/// SingleOrDefault throws InvalidOperationException when two lists share the index. It
		/// returns null when none matches, and reading Name then throws NullReferenceException.
		/// Each index must therefore be present exactly once.
		/// </summary>
		string GetCustomListName(IEnumerable<ICustomList> customList,CustomListIndexType index)
		{
			return (customList.SingleOrDefault(a => a.ListIndex == (int)index)).Name;
		}

		/// <summary>
		/// The name is written before validating because the validator and the duplicate check both
		/// read the entity's current Name. The event only ever receives the first result, so when
		/// several rules fail, only one reaches listeners.
		/// </summary>
		void SetCustomListName(IEnumerable<ICustomList> customList, CustomListIndexType index,string value,string propertyName)
		{
			var list = (customList.SingleOrDefault(a => a.ListIndex == (int)index));

			// An unchanged value skips validation and raises no event.
			if(list.Name!= value)
			{
				list.Name = value;
				var result = ValidateList(list,propertyName);

				if(this.ValidationStatusChanged!= null)
				{
					// ValidateList always returns at least one entry, one per failed rule or a
					// single outcome of the duplicate check, so the first result here is never
					// missing.
					this.ValidationStatusChanged(result.FirstOrDefault(), false);
				}
			}
		}

		/// <summary>
		/// Custom fields are located by FieldIndex using CustomListIndexType values, the same keys
		/// the lists use.
		/// </summary>
		string GetCustomFieldName(IEnumerable<ICustomField> customField, CustomListIndexType index)
		{
			return (customField.SingleOrDefault(a => a.FieldIndex == (int)index)).Name;
		}

		/// <summary>
		/// Same flow as SetCustomListName: find by index, update only on change, validate with
		/// ValidateField, then notify with the first result.
		/// </summary>
		void SetCustomFieldName(IEnumerable<ICustomField> customField, CustomListIndexType index,string value, string propertyName)
		{
			var list = (customField.SingleOrDefault(a => a.FieldIndex == (int)index));

			if (list.Name != value)
			{
				list.Name = value;
				var result = ValidateField(list, propertyName);

				if (this.ValidationStatusChanged != null)
				{
					this.ValidationStatusChanged(result.FirstOrDefault(), false);
				}
			}

			(customField.SingleOrDefault(a => a.FieldIndex == (int) index)).Name = value;
		}


		/// <summary>
		/// Same lookup rules as the list getter. The index must occur exactly once among the price
		/// levels, or the call throws.
		/// </summary>
		string GetPriceLevelFieldName(IEnumerable<IPriceLevel> customField, CustomFieldPriceLevelIndex index)
		{
			return (customField.SingleOrDefault(a => a.Index == (int)index)).Name;
		}

		/// <summary>
		/// Writes the name, runs ValidatePriceLevel against all six levels and raises the event
		/// with the first result. Nothing happens when the value is unchanged.
		/// </summary>
		void SetPriceLevelFieldName(IEnumerable<IPriceLevel> customField, CustomFieldPriceLevelIndex index,string value, string propertyName)
		{
			var field = (customField.SingleOrDefault(a => a.Index == (int) index));
			if(field.Name != value)
			{
				field.Name = value;
				var result = ValidatePriceLevel(field, propertyName);

				if (this.ValidationStatusChanged != null)
				{
					this.ValidationStatusChanged(result.FirstOrDefault(), false);
				}
			}
		}
		#endregion

		#region ExtendUIRules
		/// <summary>
		/// Passes straight through to the base class.
		/// </summary>
		protected override IEnumerable<IUIBusinessRuleDescriptor> GetRules(Type uiObjectType)
		{
			return base.GetRules(uiObjectType);
		}

		/// <summary>
		/// Passes straight through to the base class.
		/// </summary>
		protected override object GetValidator()
		{
			return base.GetValidator();
		}


		/// <summary>
		/// Each property passes its own name as a string literal. GetValidationResults parses that
		/// string (its first four characters, "CustomList" or "CustomField", and the trailing
		/// digit), and ExtendUIRules binds rules to it. A renamed property must keep both in step.
		/// </summary>
		public string ItemCustomList1
		{
			get
			{
				return GetCustomListName(m_itemCustomList, CustomListIndexType.CustomList1);
			}
			set
			{
				SetCustomListName(m_itemCustomList, CustomListIndexType.CustomList1, value, "ItemCustomList1");
			}
		}

		public string ItemCustomList2
		{
			get
			{
				return GetCustomListName(m_itemCustomList, CustomListIndexType.CustomList2);
			}
			set
			{
				SetCustomListName(m_itemCustomList, CustomListIndexType.CustomList2, value, "ItemCustomList2");
			}
		}

		public string ItemCustomList3
		{
			get
			{
				return GetCustomListName(m_itemCustomList, CustomListIndexType.CustomList3);
			}
			set
			{
				SetCustomListName(m_itemCustomList, CustomListIndexType.CustomList3, value, "ItemCustomList3");
			}
		}

		/// <summary>
		/// Item custom fields 1 to 3 map to CustomListIndexType.CustomList1 to CustomList3 as their
		/// FieldIndex.
		/// </summary>
		public string ItemCustomField1
		{
			get
			{
				return GetCustomFieldName(m_itemCustomField, CustomListIndexType.CustomList1);
			}
			set
			{
				SetCustomFieldName(m_itemCustomField, CustomListIndexType.CustomList1, value, "ItemCustomField1");
			}
		}

		public string ItemCustomField2
		{
			get
			{
				return GetCustomFieldName(m_itemCustomField, CustomListIndexType.CustomList2);
			}
			set
			{
				SetCustomFieldName(m_itemCustomField, CustomListIndexType.CustomList2, value, "ItemCustomField2");
			}
		}

		public string ItemCustomField3
		{
			get
			{
				return GetCustomFieldName(m_itemCustomField, CustomListIndexType.CustomList3);
			}
			set
			{
				SetCustomFieldName(m_itemCustomField, CustomListIndexType.CustomList3, value, "ItemCustomField3");
			}
		}

		public string CustomerCustomList1
		{
			get
			{
				return GetCustomListName(m_customerCustomList, CustomListIndexType.CustomList1);
			}
			set
			{
				SetCustomListName(m_customerCustomList, CustomListIndexType.CustomList1, value, "CustomerCustomList1");
			}
		}

		public string CustomerCustomList2
		{
			get
			{
				return GetCustomListName(m_customerCustomList, CustomListIndexType.CustomList2);
			}
			set
			{
				SetCustomListName(m_customerCustomList, CustomListIndexType.CustomList2, value, "CustomerCustomList2");
			}
		}

		public string CustomerCustomList3
		{
			get
			{
				return GetCustomListName(m_customerCustomList, CustomListIndexType.CustomList3);
			}
			set
			{
				SetCustomListName(m_customerCustomList, CustomListIndexType.CustomList3, value, "CustomerCustomList3");
			}
		}

		public string CustomerCustomField1
		{
			get
			{
				return GetCustomFieldName(m_customerCustomField, CustomListIndexType.CustomList1);
			}
			set
			{
				SetCustomFieldName(m_customerCustomField, CustomListIndexType.CustomList1, value, "CustomerCustomField1");
			}
		}

		public string CustomerCustomField2
		{
			get
			{
				return GetCustomFieldName(m_customerCustomField, CustomListIndexType.CustomList2);
			}
			set
			{
				SetCustomFieldName(m_customerCustomField, CustomListIndexType.CustomList2, value, "CustomerCustomField2");
			}
		}

		public string CustomerCustomField3
		{
			get
			{
				return GetCustomFieldName(m_customerCustomField, CustomListIndexType.CustomList3);
			}
			set
			{
				SetCustomFieldName(m_customerCustomField, CustomListIndexType.CustomList3, value, "CustomerCustomField3");
			}
		}

		public string SupplierCustomList1
		{
			get
			{
				return GetCustomListName(m_supplierCustomList, CustomListIndexType.CustomList1);
			}
			set
			{
				SetCustomListName(m_supplierCustomList, CustomListIndexType.CustomList1, value, "SupplierCustomList1");
			}
		}

		public string SupplierCustomList2
		{
			get
			{
				return GetCustomListName(m_supplierCustomList, CustomListIndexType.CustomList2);
			}
			set
			{
				SetCustomListName(m_supplierCustomList, CustomListIndexType.CustomList2, value, "SupplierCustomList2");
			}
		}

		public string SupplierCustomList3
		{
			get
			{
				return GetCustomListName(m_supplierCustomList, CustomListIndexType.CustomList3);
			}
			set
			{
				SetCustomListName(m_supplierCustomList, CustomListIndexType.CustomList3, value, "SupplierCustomList3");
			}
		}

		public string SupplierCustomField1
		{
			get
			{
				return GetCustomFieldName(m_supplierCustomField, CustomListIndexType.CustomList1);
			}
			set
			{
				SetCustomFieldName(m_supplierCustomField, CustomListIndexType.CustomList1, value, "SupplierCustomField1");
			}
		}

		public string SupplierCustomField2
		{
			get
			{
				return GetCustomFieldName(m_supplierCustomField, CustomListIndexType.CustomList2);
			}
			set
			{
				SetCustomFieldName(m_supplierCustomField, CustomListIndexType.CustomList2, value, "SupplierCustomField2");
			}
		}

		public string SupplierCustomField3
		{
			get
			{
				return GetCustomFieldName(m_supplierCustomField, CustomListIndexType.CustomList3);
			}
			set
			{
				SetCustomFieldName(m_supplierCustomField, CustomListIndexType.CustomList3, value, "SupplierCustomField3");
			}
		}

		public string EmployeeCustomList1
		{
			get
			{
				return GetCustomListName(m_employeeCustomList, CustomListIndexType.CustomList1);
			}
			set
			{
				SetCustomListName(m_employeeCustomList, CustomListIndexType.CustomList1, value, "EmployeeCustomList1");
			}
		}

		public string EmployeeCustomList2
		{
			get
			{
				return GetCustomListName(m_employeeCustomList, CustomListIndexType.CustomList2);
			}
			set
			{
				SetCustomListName(m_employeeCustomList, CustomListIndexType.CustomList2, value, "EmployeeCustomList2");
			}
		}

		public string EmployeeCustomList3
		{
			get
			{
				return GetCustomListName(m_employeeCustomList, CustomListIndexType.CustomList3);
			}
			set
			{
				SetCustomListName(m_employeeCustomList, CustomListIndexType.CustomList3, value, "EmployeeCustomList3");

			}
		}

		public string EmployeeCustomField1
		{
			get
			{
				return GetCustomFieldName(m_employeeCustomField, CustomListIndexType.CustomList1);
			}
			set
			{
				SetCustomFieldName(m_employeeCustomField, CustomListIndexType.CustomList1, value, "EmployeeCustomField1");
			}
		}

		public string EmployeeCustomField2
		{
			get
			{
				return GetCustomFieldName(m_employeeCustomField, CustomListIndexType.CustomList2);
			}
			set
			{
				SetCustomFieldName(m_employeeCustomField, CustomListIndexType.CustomList2, value, "EmployeeCustomField2");
			}
		}

		public string EmployeeCustomField3
		{
			get
			{
				return GetCustomFieldName(m_employeeCustomField, CustomListIndexType.CustomList3);
			}
			set
			{
				SetCustomFieldName(m_employeeCustomField, CustomListIndexType.CustomList3, value, "EmployeeCustomField3");
			}
		}

		/// <summary>
		/// Only this property carries BusinessEntityPropertyMapping, naming the entity member Name.
		/// </summary>
		[BusinessEntityPropertyMapping("Name")]
		public string PersonalCustomList1
		{
			get
			{
				return GetCustomListName(m_personalCustomList, CustomListIndexType.CustomList1);
			}
			set
			{
				SetCustomListName(m_personalCustomList, CustomListIndexType.CustomList1, value, "PersonalCustomList1");
			}
		}

		public string PersonalCustomList2
		{
			get
			{
				return GetCustomListName(m_personalCustomList, CustomListIndexType.CustomList2);
			}
			set
			{
				SetCustomListName(m_personalCustomList, CustomListIndexType.CustomList2, value, "PersonalCustomList2");
			}
		}

		public string PersonalCustomList3
		{
			get
			{
				return GetCustomListName(m_personalCustomList, CustomListIndexType.CustomList3);
			}
			set
			{
				SetCustomListName(m_personalCustomList, CustomListIndexType.CustomList3, value, "PersonalCustomList3");

			}
		}

		public string PersonalCustomField1
		{
			get
			{
				return GetCustomFieldName(m_personalCustomField, CustomListIndexType.CustomList1);
			}
			set
			{
				SetCustomFieldName(m_personalCustomField, CustomListIndexType.CustomList1, value, "PersonalCustomField1");
			}
		}

		public string PersonalCustomField2
		{
			get
			{
				return GetCustomFieldName(m_personalCustomField, CustomListIndexType.CustomList2);
			}
			set
			{
				SetCustomFieldName(m_personalCustomField, CustomListIndexType.CustomList2, value, "PersonalCustomField2");
			}
		}

		public string PersonalCustomField3
		{
			get
			{
				return GetCustomFieldName(m_personalCustomField, CustomListIndexType.CustomList3);
			}
			set
			{
				SetCustomFieldName(m_personalCustomField, CustomListIndexType.CustomList3, value, "PersonalCustomField3");
			}
		}
		/// <summary>
		/// Argument order is list, field, price, which differs from the order of the assignments.
		/// </summary>
		public void SetValidators(IValidator list,IValidator field, IValidator price)
		{
			_customFieldValidator = field;
			_customListValidator = list;
			_priceLevelValidator = price;
		}
		/// <summary>
		/// Presets the rule sets so ExtendUIRules does not need to query the validators. Passing
		/// null for one set leaves that set to be loaded lazily on first use.
		/// </summary>
		public void InjectValidationRules(IEnumerable<IBusinessRuleDescriptor> customListRules, IEnumerable<IBusinessRuleDescriptor> fieldRules, IEnumerable<IBusinessRuleDescriptor> priceRules)
		{
			_customListRules = customListRules;
			_fieldRules = fieldRules;
			_priceRules = priceRules;
		}

		/// <summary>
		/// Loaded once from the list validator and then cached, so later changes to the validator's
		/// rules are not seen. Calling this before SetValidators with no injected rules leaves
		/// nothing to load from.
		/// </summary>
		private IEnumerable<IBusinessRuleDescriptor> GetCustomListRules()
		{
			if (_customListRules == null)
			{
				_customListRules = _customListValidator.GetValidationRules(typeof(ICustomList));
			}
			return _customListRules;
		}

		/// <summary>
		/// Same lazy cache as GetCustomListRules, using the field validator and
		/// typeof(ICustomField).
		/// </summary>
		private IEnumerable<IBusinessRuleDescriptor> GetCustomFieldRules()
		{
			if (_fieldRules == null)
			{
				_fieldRules = _customFieldValidator.GetValidationRules(typeof(ICustomField));
			}
			return _fieldRules;
		}

		/// <summary>
		/// Same lazy cache, using the price-level validator and typeof(IPriceLevel).
		/// </summary>
		private IEnumerable<IBusinessRuleDescriptor> GetPriceRules()
		{
			if (_priceRules == null)
			{
				_priceRules = _priceLevelValidator.GetValidationRules(typeof(IPriceLevel));
			}
			return _priceRules;
		}


		/// <summary>
		/// Turns entity-level rules into UI rules bound to this object's properties. The three sets
		/// are merged with Union, which drops duplicates, and each rule is fanned out to every
		/// property of its kind. For example, two list rules and one price rule give 2 × 15 + 6 =
		/// 36 descriptors.
		/// </summary>
		protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
		{
			var customListRules = GetCustomListRules();
			var fieldRules = GetCustomFieldRules();
			var priceRules = GetPriceRules();

			var allRules = customListRules.Union(fieldRules.Union(priceRules));

			// When none of the three sources yields a rule, null is returned rather than an empty
			// list.
			if(allRules == null || allRules.Count() == 0)
			{
				return null;
			}
			var result = new List<IUIBusinessRuleDescriptor>();

			foreach(var item in allRules)
			{
				// Dispatch is on the short type name of the rule's object type. Rules for any
				// other type produce no descriptors.
				switch(item.ObjectType.Name)
				{
					case "IPriceLevel":
						// One price rule applies to all six price-level properties.
						var priceRule = new UIBusinessRuleDescriptor(this.GetType(), "PriceLevelA", item);
						result.Add(priceRule);
						priceRule = new UIBusinessRuleDescriptor(this.GetType(), "PriceLevelB", item);
						result.Add(priceRule);
						priceRule = new UIBusinessRuleDescriptor(this.GetType(), "PriceLevelC", item);
						result.Add(priceRule);
						priceRule = new UIBusinessRuleDescriptor(this.GetType(), "PriceLevelD", item);
						result.Add(priceRule);
						priceRule = new UIBusinessRuleDescriptor(this.GetType(), "PriceLevelE", item);
						result.Add(priceRule);
						priceRule = new UIBusinessRuleDescriptor(this.GetType(), "PriceLevelF", item);	
						result.Add(priceRule);
						break;
					case "ICustomField":
						// One field rule is attached to all 15 field properties, whatever group
						// the rule came from.
						var fieldRule = new UIBusinessRuleDescriptor(this.GetType(), "ItemCustomField1", item);
						result.Add(fieldRule);
						fieldRule = new UIBusinessRuleDescriptor(this.GetType(), "ItemCustomField2", item);
						result.Add(fieldRule);
						fieldRule = new UIBusinessRuleDescriptor(this.GetType(), "ItemCustomField3", item);
						result.Add(fieldRule);
						fieldRule = new UIBusinessRuleDescriptor(this.GetType(), "PersonalCustomField1", item);
						result.Add(fieldRule);
						fieldRule = new UIBusinessRuleDescriptor(this.GetType(), "PersonalCustomField2", item);
						result.Add(fieldRule);
						fieldRule = new UIBusinessRuleDescriptor(this.GetType(), "PersonalCustomField3", item);
						result.Add(fieldRule);
						fieldRule = new UIBusinessRuleDescriptor(this.GetType(), "CustomerCustomField1", item);
						result.Add(fieldRule);
						fieldRule = new UIBusinessRuleDescriptor(this.GetType(), "CustomerCustomField2", item);
						result.Add(fieldRule);
						fieldRule = new UIBusinessRuleDescriptor(this.GetType(), "CustomerCustomField3", item);
						result.Add(fieldRule);
						fieldRule = new UIBusinessRuleDescriptor(this.GetType(), "SupplierCustomField1", item);
						result.Add(fieldRule);
						fieldRule = new UIBusinessRuleDescriptor(this.GetType(), "SupplierCustomField2", item);
						result.Add(fieldRule);
						fieldRule = new UIBusinessRuleDescriptor(this.GetType(), "SupplierCustomField3", item);
						result.Add(fieldRule);
						fieldRule = new UIBusinessRuleDescriptor(this.GetType(), "EmployeeCustomField1", item);
						result.Add(fieldRule);
						fieldRule = new UIBusinessRuleDescriptor(this.GetType(), "EmployeeCustomField2", item);
						result.Add(fieldRule);
						fieldRule = new UIBusinessRuleDescriptor(this.GetType(), "EmployeeCustomField3", item);
						result.Add(fieldRule);
						break;
					case "ICustomList":
						// One list rule is attached to all 15 list properties across the five
						// groups.
						var listRule = new UIBusinessRuleDescriptor(this.GetType(), "ItemCustomList1", item);
						result.Add(listRule);
						listRule = new UIBusinessRuleDescriptor(this.GetType(), "ItemCustomList2", item);
						result.Add(listRule);
						listRule = new UIBusinessRuleDescriptor(this.GetType(), "ItemCustomList3", item);
						result.Add(listRule);
						listRule = new UIBusinessRuleDescriptor(this.GetType(), "PersonalCustomList1", item);
						result.Add(listRule);
						listRule = new UIBusinessRuleDescriptor(this.GetType(), "PersonalCustomList2", item);
						result.Add(listRule);
						listRule = new UIBusinessRuleDescriptor(this.GetType(), "PersonalCustomList3", item);
						result.Add(listRule);
						listRule = new UIBusinessRuleDescriptor(this.GetType(), "CustomerCustomList1", item);
						result.Add(listRule);
						listRule = new UIBusinessRuleDescriptor(this.GetType(), "CustomerCustomList2", item);
						result.Add(listRule);
						listRule = new UIBusinessRuleDescriptor(this.GetType(), "CustomerCustomList3", item);
						result.Add(listRule);
						listRule = new UIBusinessRuleDescriptor(this.GetType(), "SupplierCustomList1", item);
						result.Add(listRule);
						listRule = new UIBusinessRuleDescriptor(this.GetType(), "SupplierCustomList2", item);
						result.Add(listRule);
						listRule = new UIBusinessRuleDescriptor(this.GetType(), "SupplierCustomList3", item);
						result.Add(listRule);
						listRule = new UIBusinessRuleDescriptor(this.GetType(), "EmployeeCustomList1", item);
						result.Add(listRule);
						listRule = new UIBusinessRuleDescriptor(this.GetType(), "EmployeeCustomList2", item);
						result.Add(listRule);
						listRule = new UIBusinessRuleDescriptor(this.GetType(), "EmployeeCustomList3", item);
						result.Add(listRule);					
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Validator failures take precedence: each one becomes a separate result under the UI
		/// property name, and the duplicate check runs only when the validator reports nothing. The
		/// result always holds at least one entry.
		/// </summary>
		IEnumerable<IUIValidationResult> ValidateList(ICustomList item, string propertyName)
		{
			List<IUIValidationResult> results = new List<IUIValidationResult>();
			// Validation targets the entity's Name member, while results are reported under the UI
			// propertyName passed in.
			var result = _customListValidator.Validate(item,"Name");
			if (result != null && result.Count() > 0)
			{
				foreach (var rule in result)
				{
					IUIObject validatable = this;
					// The context is set again for each failed rule before it is wrapped.
					validatable.SetContext(this.Context);	

					results.Add(new UIValidationResult(
						validatable,
						 propertyName,
						rule));
				}
			}
			else
			{
				// The duplicate check compares only within the item's own group. item.Type must
				// match one of the five cases, or filter stays null.
				IEnumerable<ICustomList> filter = null;
				switch (item.Type)
				{
					case CustomListType.Customer:
						filter = m_customerCustomList;
						break;
					case CustomListType.Employee:
						filter = m_employeeCustomList;
						break;
					case CustomListType.Item:
						filter = m_itemCustomList;
						break;
					case CustomListType.Personal:
						filter = m_personalCustomList;
						break;
					case CustomListType.Supplier:
						filter = m_supplierCustomList;
						break;
				}

				// The count includes the item itself, so a value above 1 means another list in the
				// same group has the name. Comparison lowercases both sides: "Colour" and "colour"
				// in the same group give CustomListSame. Every name in the group must be non-null
				// here.
				if (filter.Count(x => x.Name.ToLower() == item.Name.ToLower()) > 1)
				{
					results.Add(new UIValidationResult(
						this,
						propertyName,
						Severity.Error,
						UIValidationCode.CustomListSame,
						null));
				}
				else
				{
					// A passing outcome is a result holding only this object and the property
					// name.
					results.Add(new UIValidationResult(this, propertyName));
				}
			}
			return results.AsEnumerable();
		}

		/// <summary>
		/// Same structure as ValidateList, but duplicates are checked across all six price levels
		/// with a case-sensitive ==. "Retail" and "retail" therefore both pass, while two "Retail"
		/// entries give PriceLevelSame.
		/// </summary>
		IEnumerable<IUIValidationResult> ValidatePriceLevel(IPriceLevel item, string propertyName)
		{
			List<IUIValidationResult> results = new List<IUIValidationResult>();
			var result = _priceLevelValidator.Validate(item, "Name");
			if (result != null && result.Count() > 0)
			{
				foreach (var rule in result)
				{
					IUIObject validatable = this;
					validatable.SetContext(this.Context);	

					results.Add(new UIValidationResult(
						validatable,
						 propertyName,
						rule));
				}
			}
			else if (m_priceLevelCustomField.Count(x => x.Name == item.Name) > 1)
			{
				results.Add(new UIValidationResult(
						this,
						propertyName,
						Severity.Error,
						UIValidationCode.PriceLevelSame,
						null));
			}

			else
			{
				results.Add(new UIValidationResult(this, propertyName));
			}
			return results.AsEnumerable();
			
		}

		

		/// <summary>
		/// Mirrors ValidateList for fields. The group is chosen by CustomFieldType and a
		/// case-insensitive duplicate gives CustomFieldSame.
		/// </summary>
		IEnumerable<IUIValidationResult> ValidateField(ICustomField item, string propertyName)
		{
			List<IUIValidationResult> results = new List<IUIValidationResult>();
			var result = _customFieldValidator.Validate(item, "Name");
			if (result != null && result.Count() > 0)
			{
				foreach (var rule in result)
				{
					IUIObject validatable = this;
					validatable.SetContext(this.Context);	

					results.Add(new UIValidationResult(
						validatable,
						 propertyName,
						rule));
				}
			}
			else
			{
				// item.Type must be one of the five CustomFieldType cases here, or filter stays
				// null.
				IEnumerable<ICustomField> filter = null;
				switch (item.Type)
				{
					case CustomFieldType.Customer:
						filter = m_customerCustomField;
						break;
					case CustomFieldType.Employee:
						filter = m_employeeCustomField;
						break;
					case CustomFieldType.Item:
						filter = m_itemCustomField;
						break;
					case CustomFieldType.Personal:
						filter = m_personalCustomField;
						break;
					case CustomFieldType.Supplier:
						filter = m_supplierCustomField;
						break;
				}

				if (filter.Count(x => x.Name.ToLower() == item.Name.ToLower()) > 1)
				{
					results.Add(new UIValidationResult(
						this,
						propertyName,
						Severity.Error,
						UIValidationCode.CustomFieldSame,
						null));
				}
				else
				{
					results.Add(new UIValidationResult(this, propertyName));
				}
			}
			return results.AsEnumerable();

		}
		
		#endregion
		#region IUIValidatable
		/// <summary>
		/// Gathers results for all 36 properties in a fixed order: price levels, then fields and
		/// lists per group.
		/// </summary>
		IEnumerable<IUIValidationResult> IUIValidatable.ValidationResults()
		{
			List<IUIValidationResult> results = new List<IUIValidationResult>();

			results.AddRange(ValidationResults("PriceLevelA"));
			results.AddRange(ValidationResults("PriceLevelB"));
			results.AddRange(ValidationResults("PriceLevelC"));
			results.AddRange(ValidationResults("PriceLevelD"));
			results.AddRange(ValidationResults("PriceLevelE"));
			results.AddRange(ValidationResults("PriceLevelF"));

			results.AddRange(ValidationResults("CustomerCustomField1"));
			results.AddRange(ValidationResults("CustomerCustomField2"));
			results.AddRange(ValidationResults("CustomerCustomField3"));

			results.AddRange(ValidationResults("CustomerCustomList1"));
			results.AddRange(ValidationResults("CustomerCustomList2"));
			results.AddRange(ValidationResults("CustomerCustomList3"));

			results.AddRange(ValidationResults("ItemCustomField1"));
			results.AddRange(ValidationResults("ItemCustomField2"));
			results.AddRange(ValidationResults("ItemCustomField3"));

			results.AddRange(ValidationResults("ItemCustomList1"));
			results.AddRange(ValidationResults("ItemCustomList2"));
			results.AddRange(ValidationResults("ItemCustomList3"));

			results.AddRange(ValidationResults("PersonalCustomField1"));
			results.AddRange(ValidationResults("PersonalCustomField2"));
			results.AddRange(ValidationResults("PersonalCustomField3"));

			results.AddRange(ValidationResults("PersonalCustomList1"));
			results.AddRange(ValidationResults("PersonalCustomList2"));
			results.AddRange(ValidationResults("PersonalCustomList3"));

			results.AddRange(ValidationResults("SupplierCustomField1"));
			results.AddRange(ValidationResults("SupplierCustomField2"));
			results.AddRange(ValidationResults("SupplierCustomField3"));

			results.AddRange(ValidationResults("SupplierCustomList1"));
			results.AddRange(ValidationResults("SupplierCustomList2"));
			results.AddRange(ValidationResults("SupplierCustomList3"));

			results.AddRange(ValidationResults("EmployeeCustomField1"));
			results.AddRange(ValidationResults("EmployeeCustomField2"));
			results.AddRange(ValidationResults("EmployeeCustomField3"));

			results.AddRange(ValidationResults("EmployeeCustomList1"));
			results.AddRange(ValidationResults("EmployeeCustomList2"));
			results.AddRange(ValidationResults("EmployeeCustomList3"));

			// Keeps only problems: results whose primary code is not Valid or whose secondary code
			// is nonzero.
			return results.Where(x => x.PrimaryCode != (int)UIValidationCode.Valid || x.SecondaryCode != 0);
		}

		/// <summary>
		/// Validates each requested name through GetValidationResults. Union merges the results and
		/// drops equal duplicates, and names that match no property return null and are skipped.
		/// The work is done inside the loop, as each name is visited.
		/// </summary>
		public override IEnumerable<IUIValidationResult> ValidationResults(IEnumerable<string> propertyNames, bool shouldRunInBackground = true)
		{
			IEnumerable<IUIValidationResult> results = new List<IUIValidationResult>();

			foreach (string propertyName in propertyNames)
			{
				var validationResults = GetValidationResults(propertyName);

				if(validationResults != null)
				{
					results = results.Union(validationResults);
				}
			}

			return results;
		}



		/// <summary>
		/// Routes a property name to the matching validator by parsing the name. The checks run in
		/// order: "PriceLevel", then "CustomList", then "CustomField". A name that matches none of
		/// them returns null.
		/// </summary>
		private IEnumerable<IUIValidationResult> GetValidationResults(string propertyName)
		{
			if (propertyName.Contains("PriceLevel"))
			{
				// "PriceLevel" is ten characters long, so this reads the letter right after it:
				// "PriceLevelD" gives "D" and Index 4. The name must start with "PriceLevel" and
				// have at least eleven characters, or Substring throws. An unknown letter falls
				// through to the later checks.
				switch (propertyName.Substring(10,1))
				{
					case "A":
						// Levels A to F map to the literal indexes 1 to 6.
						return ValidatePriceLevel(m_priceLevelCustomField.Where(a => a.Index == 1).
							SingleOrDefault(), propertyName);

					case "B":
						return ValidatePriceLevel(m_priceLevelCustomField.Where(a => a.Index == 2).
							SingleOrDefault(), propertyName);

					case "C":
						return ValidatePriceLevel(m_priceLevelCustomField.Where(a => a.Index == 3).
							SingleOrDefault(), propertyName);

					case "D":
						return ValidatePriceLevel(m_priceLevelCustomField.Where(a => a.Index == 4).
							SingleOrDefault(), propertyName);

					case "E":
						return ValidatePriceLevel(m_priceLevelCustomField.Where(a => a.Index == 5).
							SingleOrDefault(), propertyName);

					case "F":
						return ValidatePriceLevel(m_priceLevelCustomField.Where(a => a.Index == 6).
							SingleOrDefault(), propertyName);

				}
			}

			if (propertyName.Contains("CustomList"))
			{
				// Defaults to CustomList1 and is overridden by a trailing 2 or 3.
				// "EmployeeCustomList3" gives CustomList3, and any other ending stays CustomList1.
				var index = CustomListIndexType.CustomList1;
				if (propertyName.EndsWith("2"))
				{
					index = CustomListIndexType.CustomList2;
				}
				if (propertyName.EndsWith("3"))
				{
					index = CustomListIndexType.CustomList3;
				}

				ICustomList item = null;
				IEnumerable<ICustomList> filter = null;

				// The first four characters pick the group, with "Cust" meaning customer. An
				// unmatched prefix leaves filter null and the flow continues to the field check.
				switch (propertyName.Substring(0, 4))
				{
					case "Item":
						filter = m_itemCustomList; 
						break;
					case "Pers":
						filter = m_personalCustomList;
						break;
					case "Empl":
						filter = m_employeeCustomList;
						break;
					case "Supp":
						filter = m_supplierCustomList;
						break;
					case "Cust":
						filter = m_customerCustomList;
						break;
				}

				if (filter != null)
				{
					// An index that is missing passes null to ValidateList. An index that appears
					// twice throws here.
					item = filter.Where(a => a.ListIndex == (int)index).SingleOrDefault();
					return ValidateList(item, propertyName);
				}
			}

			if (propertyName.Contains("CustomField"))
			{
				// Same index parsing as for lists: the default is 1, and a trailing 2 or 3
				// overrides it.
				var index = CustomListIndexType.CustomList1;
				if (propertyName.EndsWith("2"))
				{
					index = CustomListIndexType.CustomList2;
				}
				if (propertyName.EndsWith("3"))
				{
					index = CustomListIndexType.CustomList3;
				}

				ICustomField item = null;
				IEnumerable<ICustomField> filter = null;

				// Same four-character group selection as for lists, but over the custom field
				// sequences.
				switch (propertyName.Substring(0, 4))
				{
					case "Item":
						filter = m_itemCustomField;
						break;
					case "Pers":
						filter = m_personalCustomField;
						break;
					case "Empl":
						filter = m_employeeCustomField;
						break;
					case "Supp":
						filter = m_supplierCustomField;
						break;
					case "Cust":
						filter = m_customerCustomField;
						break;
				}

				if (filter != null)
				{
					item = filter.Where(a => a.FieldIndex == (int)index).SingleOrDefault();
					return ValidateField(item, propertyName);
				}
			}
			// Reached for names that match no pattern, prefix or price letter. ValidationResults
			// skips these nulls.
			return null;
		}

		#endregion
	}
}

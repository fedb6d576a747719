/*
 * Wraps a superannuation payroll category business object for the UI and handles its three kinds:
 * expense, deduction before tax and deduction after tax. Setting SuperContributionBasis picks the
 * kind by raising exactly one of three flags, and later members read those flags to choose which
 * service to call, which reference to create and which employee query to run. The calculation
 * basis and limit categories are lazily turned from stored id-and-type references into UI wrappers
 * and cached, and their setters write the id and type back. The exempt list is rebuilt on every
 * read from the allowable exemptions, and the business list is replaced on every write. Validation
 * rules are looked up by kind, and new categories get an error while no basis has been chosen.
 */
#region Usings

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Layout;
using VALNEVIK.Huxley.UI.Framework.Application;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Constriction;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Resources;
using System;
using System.Collections;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Enums.CashPayments;
using VALNEVIK.Huxley.UI.API.Enums;

#endregion

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
	public class UISuperannuationPayrollCategory : UIPayrollCategory, IUIEntity<ISuperannuationPayrollCategory>
	{
		#region Constructors

		/// <summary>
		/// Creates a UI Superannuation PayrollCategory object.
		/// </summary>
		/// <param name="payrollCategory">The PayrollCategory business entity.</param>
		public UISuperannuationPayrollCategory(IPayrollCategory payrollCategory) : base(payrollCategory)
		{
		}

		#endregion

		#region Private Variables

		/// <summary>
		/// Held only on this UI object; its setter is what derives the three kind flags that the
		/// rest of the class branches on.
		/// </summary>
		private SuperannuationContributionBasis _superContributionBasis;
		/// <summary>
		/// Cache for CalculationBasisPayrollCategory; it stays null until the first get builds a
		/// wrapper from the business reference, or a set assigns one.
		/// </summary>
		private UIPayrollCategoryBase _calculationBasisCategory;
		/// <summary>
		/// Cache for LimitPayrollCategory, filled the same way as the calculation basis cache.
		/// </summary>
		private UIPayrollCategoryBase _limitCategory;
		/// <summary>
		/// Starts as the before-tax deduction type until the user's choice is stored through
		/// LastSelectedSuperPayrollCategory.
		/// </summary>
		private SuperPayrollCategoryType _lastSuperContributionBasis = SuperPayrollCategoryType.SuperannuationDeductionBeforeTax;

		#endregion

		#region Private Properties

		/// <summary>
		/// Gets the superannuation expense service used by this PayrollCategory.
		/// </summary>
		private IIntSuperannuationExpensePayrollCategoryService SuperannuationExpenseService
		{
			// Each read asks the context for a new service instance, so nothing is cached between
			// calls.
			get { return Context.CreateService<IIntSuperannuationExpensePayrollCategoryService>(); }
		}

		/// <summary>
		/// Gets the SuperannuationDeductionAfterTax service used by this PayrollCategory.
		/// </summary>
		private IIntSuperannuationDeductionAfterTaxPayrollCategoryService SuperannuationDeductionAfterTaxService
		{
			get { return Context.CreateService<IIntSuperannuationDeductionAfterTaxPayrollCategoryService>(); }
		}

		/// <summary>
		/// Gets the SuperannuationDeductionBeforeTax service used by this PayrollCategory.
		/// </summary>
		private IIntSuperannuationDeductionBeforeTaxPayrollCategoryService SuperannuationDeductionBeforeTaxService
		{
			get { return Context.CreateService<IIntSuperannuationDeductionBeforeTaxPayrollCategoryService>(); }
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the category name.
		/// </summary>
		[BusinessEntityPropertyMapping("Description")]
		public string CategoryName
		{
			get { return BusinessObject.Description; }
			// Stores the name without leading or trailing spaces; for example "  Staff Super " is
			// saved as "Staff Super".
			set { BusinessObject.Description = value.Trim(); }
		}
		/// <summary>
		/// Checks to see if this is a superannuation expense PayrollCategory object.
		/// </summary>
		public bool IsSuperannuationExpensePayrollCategory { get; set; }

		/// <summary>
		/// Checks to see if this is a superannuation deduction before tax PayrollCategory object.
		/// </summary>
		public bool IsSuperannuationDeductionBeforeTaxPayrollCategory { get; set; }

		/// <summary>
		/// Checks to see if this is a superannuation deduction after tax PayrollCategory object.
		/// </summary>
		public bool IsSuperannuationDeductionAfterTaxPayrollCategory { get; set; }

		/// <summary>
		/// Gets or sets the type of payroll category that was selected last.
		/// for example if the user selected a super deduction after the screen loads,
		/// and then proceeds to select a super expense, this property will store that information.
		/// </summary>
		public SuperPayrollCategoryType LastSelectedSuperPayrollCategory
		{
			get { return _lastSuperContributionBasis; }
			set { _lastSuperContributionBasis = value; }
		}

		/// <summary>
		/// Gets or sets the superannuation contribution basis.
		/// </summary>
		[BusinessEntityPropertyMapping(typeof(UISuperannuationExpensePayrollCategory), "SuperContributionBasis")]
		public virtual SuperannuationContributionBasis SuperContributionBasis
		{
			// Returns the value last set; it is not read from the business object.
			get { return _superContributionBasis; }
			set
			{
				_superContributionBasis = value;
				// Statutory, Fixed, Award and Ordinary bases mark an expense category.
				if (_superContributionBasis == SuperannuationContributionBasis.Statutory
					|| _superContributionBasis == SuperannuationContributionBasis.Fixed
					|| _superContributionBasis == SuperannuationContributionBasis.Award
					|| _superContributionBasis == SuperannuationContributionBasis.Ordinary)
				{
					IsSuperannuationExpensePayrollCategory = true;
					IsSuperannuationDeductionAfterTaxPayrollCategory = false;
					IsSuperannuationDeductionBeforeTaxPayrollCategory = false;
				}
				else if (_superContributionBasis == SuperannuationContributionBasis.EmployeeAllocation
					|| _superContributionBasis == SuperannuationContributionBasis.EmployeeFixed)
				{
					IsSuperannuationDeductionAfterTaxPayrollCategory = true;
					IsSuperannuationExpensePayrollCategory = false;
					IsSuperannuationDeductionBeforeTaxPayrollCategory = false;
				}
				else
				{
					IsSuperannuationDeductionBeforeTaxPayrollCategory = true;
					IsSuperannuationDeductionAfterTaxPayrollCategory = false;
					IsSuperannuationExpensePayrollCategory = false;
				}
				// Raised after the flags change, so listeners that read the flags see the new
				// kind.
				InvokeUIPropertyChanged("SuperContributionBasis");
			}
		}

		/// <summary>
		/// Gets or sets the printing option value.
		/// </summary>
		public bool PrintOnPayAdvice
		{
			get { return BusinessObject.PrintOnPayAdvice; }
			set { BusinessObject.PrintOnPayAdvice = value; }
		}

		/// <summary>
		/// Gets or sets the calculation basis.
		/// </summary>
		public int CalculationBasis
		{
			// The enum is exposed as its int value so the UI can bind to a plain number; the
			// setter casts the number back without any range check.
			get { return (int) BusinessObject.CalculationBasis; }
			set { BusinessObject.CalculationBasis = (SuperannuationCalculationBasis) value; }
		}

		/// <summary>
		/// Gets the calculation basis display value, based on the type of call on the business object.
		/// </summary>
		public int CalculationBasisDisplay
		{
			get
			{
				// Only Award bases reorder the values; every other basis shows the stored number
				// as it is.
				if (SuperContributionBasis != SuperannuationContributionBasis.Award)
				{
					return CalculationBasis;
				}
				// For Award the stored values move one place: stored 3 shows as 0, 0 as 1, 1 as 2
				// and 2 as 3. For example stored 1 is displayed as 2, and any value outside 0 to 3
				// is displayed as 0.
				switch (CalculationBasis)
				{
					case 3:
						return 0;
					case 0:
						return 1;
					case 1:
						return 2;
					case 2:
						return 3;
					default:
						return 0;
				}
			}
		}

		/// <summary>
		/// Gets or sets the calculation basis percentage.
		/// </summary>
		public decimal CalculationBasisPercentage
		{
			get { return BusinessObject.CalculationBasisPercentage; }
			set { BusinessObject.CalculationBasisPercentage = value; }
		}

		/// <summary>
		/// Gets or sets the calculation basis fixed amount.
		/// </summary>
		public decimal CalculationBasisAmount
		{
			get { return BusinessObject.CalculationBasisAmount; }
			set { BusinessObject.CalculationBasisAmount = value; }
		}

		/// <summary>
		/// Gets or sets the calculation basis period.
		/// </summary>
		public SuperannuationCalculationBasisPeriod CalculationBasisPeriod
		{
			get { return BusinessObject.CalculationBasisPeriod; }
			set { BusinessObject.CalculationBasisPeriod = value; }
		}

		/// <summary>
		/// Gets or sets the superannuation limit type.
		/// </summary>
		public int LimitType
		{
			// Like CalculationBasis, the limit enum goes through int in both directions.
			get { return (int) BusinessObject.LimitType; }
			set { BusinessObject.LimitType = (PayrollCategoryLimit) value; }
		}

		/// <summary>
		/// Gets or sets the limit percentage.
		/// </summary>
		public decimal LimitPercentage
		{
			get { return BusinessObject.LimitPercentage; }
			set { BusinessObject.LimitPercentage = value; }
		}

		/// <summary>
		/// Gets or sets the limit fixed amount.
		/// </summary>
		public decimal LimitAmount
		{
			get { return BusinessObject.LimitAmount; }
			set { BusinessObject.LimitAmount = value; }
		}

		/// <summary>
		/// Gets or sets the limit basis period.
		/// </summary>
		public SuperLimitBasisPeriod LimitBasisPeriod
		{
			get { return BusinessObject.LimitBasisPeriod; }
			set { BusinessObject.LimitBasisPeriod = value; }
		}

		/// <summary>
		/// Gets or sets the Threshold Amount.
		/// </summary>
		public decimal Threshold
		{
			get { return BusinessObject.Threshold; }
			set { BusinessObject.Threshold = value; }
		}

		/// <summary>
		/// Gets or sets the Exclusion Amount.
		/// </summary>
		public decimal Exclusion
		{
			get { return BusinessObject.Exclusion; }
			set { BusinessObject.Exclusion = value; }
		}

		/// <summary>
		/// Gets whether the super category is exempt.
		/// </summary>
		public bool IsExempt
		{
			get
			{
				// Exempt only when the calculation basis reference points at a wages group; every
				// other basis type returns false.
				if (BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum ==
					SuperCalculationBasisPayrollCategoryType.WagesGroup)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Gets and sets the calculation basis payroll category.
		/// </summary>
		[BusinessEntityPropertyMapping("CalculationBasisPayrollCategory")]
		public UIPayrollCategoryBase CalculationBasisPayrollCategory
		{
			get
			{
				// Builds the wrapper only on the first read while a business reference exists. If
				// the stored type matches none of the branches below, the cache stays null and the
				// lookup runs again on the next read.
				if (_calculationBasisCategory == null && BusinessObject.CalculationBasisPayrollCategory != null)
				{
					// Each branch loads the referenced category by id through the service that
					// matches its type and wraps it in the matching UI class.
					if (BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum ==
						SuperCalculationBasisPayrollCategoryType.Wage)
					{
						_calculationBasisCategory =
							BuildUIObject<IIntWagesPayrollCategoryService, IWagesPayrollCategory,
								UIHourlyWagesPayrollCategory>(BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId);
					}
					else if (BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum ==
						SuperCalculationBasisPayrollCategoryType.WagesGroup)
					{
						//If we are in the context of a wages group category, then reuse that object.
						if (Context is SuperannuationPayrollCategoryContext)
						{
							var category =
								((SuperannuationPayrollCategoryContext) Context).GetContainerObject().
									CalculationBasisWagesGroupPayrollCategory;
							if (category != null)
							{
								_calculationBasisCategory = BuildUIObject<IWagesGroupPayrollCategory, UIWagesGroupPayrollCategory>(category);
								return _calculationBasisCategory;
							}
						}
						// Reached when there is no such context or the container has no wages
						// group object.
						_calculationBasisCategory =
							BuildUIObject<IIntWagesGroupPayrollCategoryService, IWagesGroupPayrollCategory,
								UIWagesGroupPayrollCategory>(BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId);
					}
					else if (BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum ==
						SuperCalculationBasisPayrollCategoryType.Deduction)
					{
						_calculationBasisCategory =
							BuildUIObject<IIntDeductionPayrollCategoryService, IDeductionPayrollCategory,
								UIDeductionPayrollCategory>(BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId);
					}
					else if (BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum ==
						SuperCalculationBasisPayrollCategoryType.SuperannuationDeductionAfterTax)
					{
						_calculationBasisCategory =
							BuildUIObject<IIntSuperannuationDeductionAfterTaxPayrollCategoryService,
								ISuperannuationDeductionAfterTaxPayrollCategory, UISuperannuationDeductionAfterTaxPayrollCategory
								>(BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId);
					}
					else if (BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum ==
						SuperCalculationBasisPayrollCategoryType.SuperannuationDeductionBeforeTax)
					{
						_calculationBasisCategory =
							BuildUIObject<IIntSuperannuationDeductionBeforeTaxPayrollCategoryService,
								ISuperannuationDeductionBeforeTaxPayrollCategory, UISuperannuationDeductionBeforeTaxPayrollCategory
								>(BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId);
					}
				}
				return _calculationBasisCategory;
			}
			set
			{
				// The cache is updated first, so the next get returns this object without
				// rebuilding it.
				_calculationBasisCategory = value;
				if (_calculationBasisCategory != null)
				{
					// A new reference is requested only when none exists. The service is chosen by
					// the kind flags, so SuperContributionBasis must be set before this property;
					// if no flag is true, no reference is created and the writes below have
					// nothing to update.
					if (BusinessObject.CalculationBasisPayrollCategory == null)
					{
						if (IsSuperannuationExpensePayrollCategory)
						{
							BusinessObject.CalculationBasisPayrollCategory =
								SuperannuationExpenseService.GetNewSuperannuationCalculationBasisPayrollCategoryRef();
						}
						else if 
							(IsSuperannuationDeductionAfterTaxPayrollCategory)
						{
							BusinessObject.CalculationBasisPayrollCategory =
								SuperannuationDeductionAfterTaxService.GetNewSuperannuationCalculationBasisPayrollCategoryRef();
						}
						else if 
							(IsSuperannuationDeductionBeforeTaxPayrollCategory)
						{
							BusinessObject.CalculationBasisPayrollCategory =
								SuperannuationDeductionBeforeTaxService.GetNewSuperannuationCalculationBasisPayrollCategoryRef();
						}
					}
					// The runtime type of the wrapper decides which type value goes with its id. A
					// wrapper of any other type leaves the existing reference's id and type
					// unchanged.
					if (_calculationBasisCategory is UIHourlyWagesPayrollCategory)
					{
						BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId =
							((UIHourlyWagesPayrollCategory)_calculationBasisCategory).Id;
						BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum =
							SuperCalculationBasisPayrollCategoryType.Wage;
					}
					else if (_calculationBasisCategory is UIWagesGroupPayrollCategory)
					{
						BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId =
							((UIWagesGroupPayrollCategory)_calculationBasisCategory).Id;
						BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum =
							SuperCalculationBasisPayrollCategoryType.WagesGroup;
					}
					else if (_calculationBasisCategory is UIDeductionPayrollCategory)
					{
						BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId =
							((UIDeductionPayrollCategory)_calculationBasisCategory).Id;
						BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum =
							SuperCalculationBasisPayrollCategoryType.Deduction;
					}
					else if (_calculationBasisCategory is UISuperannuationDeductionBeforeTaxPayrollCategory)
					{
						BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId =
							((UISuperannuationDeductionBeforeTaxPayrollCategory)_calculationBasisCategory).Id;
						BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum =
							SuperCalculationBasisPayrollCategoryType.SuperannuationDeductionBeforeTax;
					}
					else if (_calculationBasisCategory is UISuperannuationDeductionAfterTaxPayrollCategory)
					{
						BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId =
							((UISuperannuationDeductionAfterTaxPayrollCategory)_calculationBasisCategory).Id;
						BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum =
							SuperCalculationBasisPayrollCategoryType.SuperannuationDeductionAfterTax;
					}
				}
				else
				{
					// Clearing the UI category also drops the business reference, so the next get
					// returns null.
					BusinessObject.CalculationBasisPayrollCategory = null;
				}
			}
		}

		/// <summary>
		/// Gets and sets the limit payroll category.
		/// </summary>
		[BusinessEntityPropertyMapping("LimitPayrollCategory")]
		public UIPayrollCategoryBase LimitPayrollCategory
		{
			get
			{
				// Works like the calculation basis getter: the wrapper is built once from the
				// stored reference, the type selects the service, and an unmatched type leaves the
				// cache null.
				if (_limitCategory == null && BusinessObject.LimitPayrollCategory != null)
				{
					if (BusinessObject.LimitPayrollCategory.PayrollCategoryTypeEnum == SuperLimitPayrollCategoryType.Wage)
					{
						_limitCategory = BuildUIObject<IIntWagesPayrollCategoryService, IWagesPayrollCategory, UIHourlyWagesPayrollCategory>(BusinessObject.LimitPayrollCategory.PayrollCategoryId);
					}
					else if (BusinessObject.LimitPayrollCategory.PayrollCategoryTypeEnum == SuperLimitPayrollCategoryType.WagesGroup)
					{
						//If we are in the context of a wages group category, then reuse that object.
						if (Context is SuperannuationPayrollCategoryContext)
						{
							// Unlike the calculation basis, the limit takes the container's
							// WagesGroupPayrollCategory rather than
							// CalculationBasisWagesGroupPayrollCategory.
							var category = ((SuperannuationPayrollCategoryContext)Context).GetContainerObject().WagesGroupPayrollCategory;
							if (category != null)
							{
								_limitCategory = BuildUIObject<IWagesGroupPayrollCategory, UIWagesGroupPayrollCategory>(category);
								return _limitCategory;
							}
						}
						_limitCategory = BuildUIObject<IIntWagesGroupPayrollCategoryService, IWagesGroupPayrollCategory, UIWagesGroupPayrollCategory>(BusinessObject.LimitPayrollCategory.PayrollCategoryId);
					}
					else if (BusinessObject.LimitPayrollCategory.PayrollCategoryTypeEnum == SuperLimitPayrollCategoryType.Deduction)
					{
						_limitCategory = BuildUIObject<IIntDeductionPayrollCategoryService,IDeductionPayrollCategory,UIDeductionPayrollCategory>(BusinessObject.LimitPayrollCategory.PayrollCategoryId);
					}
					else if (BusinessObject.LimitPayrollCategory.PayrollCategoryTypeEnum == SuperLimitPayrollCategoryType.SuperannuationDeductionBeforeTax)
					{
						_limitCategory = BuildUIObject<IIntSuperannuationDeductionBeforeTaxPayrollCategoryService, ISuperannuationDeductionBeforeTaxPayrollCategory, UISuperannuationDeductionBeforeTaxPayrollCategory>(BusinessObject.LimitPayrollCategory.PayrollCategoryId);
					}
					else if (BusinessObject.LimitPayrollCategory.PayrollCategoryTypeEnum == SuperLimitPayrollCategoryType.SuperannuationDeductionAfterTax)
					{
						_limitCategory = BuildUIObject<IIntSuperannuationDeductionAfterTaxPayrollCategoryService, ISuperannuationDeductionAfterTaxPayrollCategory, UISuperannuationDeductionAfterTaxPayrollCategory>(BusinessObject.LimitPayrollCategory.PayrollCategoryId);
					}
				}
				return _limitCategory;
			}
			set
			{
				// Mirrors the calculation basis setter. The kind flags choose the service for a
				// new limit reference, so the contribution basis must already be set.
				_limitCategory = value;
				if (_limitCategory != null)
				{
					if (BusinessObject.LimitPayrollCategory == null)
					{
						if (IsSuperannuationExpensePayrollCategory)
						{
							BusinessObject.LimitPayrollCategory =
								SuperannuationExpenseService.GetNewSuperannuationLimitPayrollCategoryRef();
						}
						else if 
							(IsSuperannuationDeductionAfterTaxPayrollCategory)
						{
							BusinessObject.LimitPayrollCategory =
								SuperannuationDeductionAfterTaxService.GetNewSuperannuationLimitPayrollCategoryRef();
						}
						else if 
							(IsSuperannuationDeductionBeforeTaxPayrollCategory)
						{
							BusinessObject.LimitPayrollCategory =
								SuperannuationDeductionBeforeTaxService.GetNewSuperannuationLimitPayrollCategoryRef();
						}
					}
					// Checked in a fixed order; the first matching wrapper type decides the limit
					// type written with its id.
					if (_limitCategory is UIHourlyWagesPayrollCategory)
					{
						BusinessObject.LimitPayrollCategory.PayrollCategoryId =
							((UIHourlyWagesPayrollCategory)_limitCategory).Id;
						BusinessObject.LimitPayrollCategory.PayrollCategoryTypeEnum =
							SuperLimitPayrollCategoryType.Wage;
					}
					else if (_limitCategory is UIWagesGroupPayrollCategory)
					{
						BusinessObject.LimitPayrollCategory.PayrollCategoryId =
							((UIWagesGroupPayrollCategory) _limitCategory).Id;
						BusinessObject.LimitPayrollCategory.PayrollCategoryTypeEnum =
							SuperLimitPayrollCategoryType.WagesGroup;
					}
					else if (_limitCategory is UIDeductionPayrollCategory)
					{
						BusinessObject.LimitPayrollCategory.PayrollCategoryId =
							((UIDeductionPayrollCategory) _limitCategory).Id;
						BusinessObject.LimitPayrollCategory.PayrollCategoryTypeEnum =
							SuperLimitPayrollCategoryType.Deduction;
					}
					else if (_limitCategory is UISuperannuationDeductionBeforeTaxPayrollCategory)
					{
						BusinessObject.LimitPayrollCategory.PayrollCategoryId =
							((UISuperannuationDeductionBeforeTaxPayrollCategory)_limitCategory).Id;
						BusinessObject.LimitPayrollCategory.PayrollCategoryTypeEnum =
							SuperLimitPayrollCategoryType.SuperannuationDeductionBeforeTax;
					}
					else if (_limitCategory is UISuperannuationDeductionAfterTaxPayrollCategory)
					{
						BusinessObject.LimitPayrollCategory.PayrollCategoryId =
							((UISuperannuationDeductionAfterTaxPayrollCategory)_limitCategory).Id;
						BusinessObject.LimitPayrollCategory.PayrollCategoryTypeEnum =
							SuperLimitPayrollCategoryType.SuperannuationDeductionAfterTax;
					}
				}
				else
				{
					// Clearing the wrapper also drops the business reference, so the next get
					// returns null.
					BusinessObject.LimitPayrollCategory = null;
				}
			}
		}

		/// <summary>
		/// Gets and sets the exempt PayrollCategory list.
		/// </summary>
		[BusinessEntityPropertyMapping("ExemptPayrollCategories")]
		public IList<UIExemptPayrollCategory> ExemptList
		{
			get
			{
				// A new list is built on every read, so ticking items in the returned list changes
				// nothing until the list is assigned back through the setter.
				var iList = new List<UIExemptPayrollCategory>();
				var existingItems = BusinessObject.ExemptPayrollCategories;

				// One scratch reference is reused for the whole loop and overwritten before each
				// Contains test. For example, if allowable item id 5 has the same id and type as
				// an existing exemption, it is shown with Selected true, and an item with id 7
				// that has no match is shown as false.
				ISuperannuationExemptPayrollCategoryRef exemptRef;
				// The after-tax flag is checked first here. When no flag is set, the final branch
				// uses the before-tax service.
				if (IsSuperannuationDeductionAfterTaxPayrollCategory)
				{
					exemptRef =SuperannuationDeductionAfterTaxService.GetNewSuperannuationExemptPayrollCategoryRef();
					foreach (var item
						in
						SuperannuationDeductionAfterTaxService.GetAllAllowableExemptions())
					{
						exemptRef.PayrollCategoryId = item.PayrollCategoryId;
						exemptRef.PayrollCategoryTypeEnum = item.PayrollCategoryTypeEnum;
						// The type is passed both as its int value and as its enum name, next to
						// the description and the computed selected state.
						iList.Add(new UIExemptPayrollCategory(item.PayrollCategoryId,
							(int) item.PayrollCategoryTypeEnum, item.PayrollCategoryTypeEnum.ToString(),
							item.Description, existingItems.Contains(exemptRef)));
					}
				}
				else if (IsSuperannuationExpensePayrollCategory)
				{
					exemptRef = SuperannuationExpenseService.GetNewSuperannuationExemptPayrollCategoryRef();
					foreach (var item
						in
						SuperannuationExpenseService.GetAllAllowableExemptions())
					{
						exemptRef.PayrollCategoryId = item.PayrollCategoryId;
						exemptRef.PayrollCategoryTypeEnum = item.PayrollCategoryTypeEnum;
						iList.Add(new UIExemptPayrollCategory(item.PayrollCategoryId,
							(int) item.PayrollCategoryTypeEnum, item.PayrollCategoryTypeEnum.ToString(),
							item.Description, existingItems.Contains(exemptRef)));
					}
				}
				else
				{
					exemptRef = SuperannuationDeductionBeforeTaxService.GetNewSuperannuationExemptPayrollCategoryRef();
					foreach (var item
						in
						SuperannuationDeductionBeforeTaxService.GetAllAllowableExemptions())
					{
						exemptRef.PayrollCategoryId = item.PayrollCategoryId;
						exemptRef.PayrollCategoryTypeEnum = item.PayrollCategoryTypeEnum;
						iList.Add(new UIExemptPayrollCategory(item.PayrollCategoryId,
							(int) item.PayrollCategoryTypeEnum, item.PayrollCategoryTypeEnum.ToString(),
							item.Description, existingItems.Contains(exemptRef)));
					}
				}
				// Holds every allowable exemption for the kind, whether or not it is selected, in
				// the order the service returns them.
				return iList;
			}
			set
			{
				// Replaces rather than merges: the business list is emptied, then only the items
				// marked Selected are added back. Unselected entries from an earlier save are
				// therefore removed.
				BusinessObject.ExemptPayrollCategories.Clear();
				foreach (var item in value.Where(e => e.Selected))
				{
					// A separate reference is created for each item, because every added exemption
					// needs its own object. The service is chosen with the same flag order the
					// getter uses.
					ISuperannuationExemptPayrollCategoryRef exemptRef;
					if (IsSuperannuationDeductionAfterTaxPayrollCategory)
					{
						exemptRef = SuperannuationDeductionAfterTaxService.GetNewSuperannuationExemptPayrollCategoryRef();
					}
					else if (IsSuperannuationExpensePayrollCategory)
					{
						exemptRef = SuperannuationExpenseService.GetNewSuperannuationExemptPayrollCategoryRef();
					}
					else
					{
						exemptRef = SuperannuationDeductionBeforeTaxService.GetNewSuperannuationExemptPayrollCategoryRef();
					}
					
					exemptRef.PayrollCategoryId = item.PayrollCategoryId;
					// The int type from the UI item is cast back to the exemption enum, which
					// reverses the int conversion the getter makes.
					exemptRef.PayrollCategoryTypeEnum = (SuperExemptPayrollCategoryType)item.PayrollCategoryType;
					BusinessObject.ExemptPayrollCategories.Add(exemptRef);
				}
			}
		}

		/// <summary>
		/// Gets the strongly typed UI business object.
		/// </summary>
		public new ISuperannuationPayrollCategory BusinessObject
		{
			// The base object is cast with "as", so this returns null if the injected object is
			// not a superannuation payroll category.
			get { return base.BusinessObject as ISuperannuationPayrollCategory; }
		}
		#endregion

		#region Overriden methods

		protected override ReadOnlyCollection<int> GetInitialSelectedEmployees
			(IIntEmployeePayrollDetailsService payrollDetailsService)
		{
			// The kind flags pick the detail-line query. When neither the expense nor the
			// before-tax flag is set, the after-tax query runs.
			if (IsSuperannuationExpensePayrollCategory)
			{
				var basicPayrollCategoryRefVo =
					payrollDetailsService.GetNewBasicPayrollCategoryRefVO(Id, PayrollCategoryType.SuperannuationExpense);
				// The service result is copied into a new list and wrapped read-only, so callers
				// cannot change the returned collection.
				return
					new List<int>(payrollDetailsService.
					              	GetEmployeesWithSuperExpenseDetailLine(
					              		basicPayrollCategoryRefVo)).AsReadOnly();
			}
			else if (IsSuperannuationDeductionBeforeTaxPayrollCategory)
			{
				var basicPayrollCategoryRefVo =
					payrollDetailsService.GetNewBasicPayrollCategoryRefVO(Id,
					                                                      PayrollCategoryType
					                                                      	.SuperannuationDeductionBeforeTax);
				return
					new List<int>(payrollDetailsService.GetEmployeesWithSuperDeductionBeforeTaxDetailLine(
						basicPayrollCategoryRefVo)).AsReadOnly();
			}
			else
			{
				var basicPayrollCategoryRefVo =
					payrollDetailsService.GetNewBasicPayrollCategoryRefVO(Id,
					                                                      PayrollCategoryType.SuperannuationDeductionAfterTax);
				return
					new List<int>(payrollDetailsService.GetEmployeesWithSuperDeductionAfterTaxDetailLine(
						basicPayrollCategoryRefVo)).AsReadOnly();
			}
		}

		/// <summary>
		/// Override for GetRules.
		/// </summary>
		protected override IEnumerable<IUIBusinessRuleDescriptor> GetRules(Type uiObjectType)
		{
			Type descriptorUIType =null;
			Type descriptorBusType =null;

			// IsAssignableFrom holds when uiObjectType is the given class or one of its base
			// types. The checks run in order, so a base shared by several classes gets the expense
			// types.
			if (uiObjectType.IsAssignableFrom(typeof(UISuperannuationExpensePayrollCategory)))
			{
				descriptorUIType =typeof(UISuperannuationExpensePayrollCategory);
				descriptorBusType =typeof(ISuperannuationExpensePayrollCategory);
			}
			else if (uiObjectType.IsAssignableFrom(typeof(UISuperannuationDeductionAfterTaxPayrollCategory)))
			{
				descriptorUIType=typeof(UISuperannuationDeductionAfterTaxPayrollCategory);
				descriptorBusType =typeof(ISuperannuationDeductionAfterTaxPayrollCategory);
			}
			else if (uiObjectType.IsAssignableFrom(typeof(UISuperannuationDeductionBeforeTaxPayrollCategory)))
			{
				descriptorUIType=typeof(UISuperannuationDeductionBeforeTaxPayrollCategory);
				descriptorBusType =typeof(ISuperannuationDeductionBeforeTaxPayrollCategory);
			}

			// Without a validation service, no lookup is made and null is returned.
			if (ValidationService != null)
			{
				var rules = ValidationService.GetValidationRules(descriptorBusType);
				// An empty rule set is treated the same as none, so callers get null rather than
				// an empty sequence.
				if (rules != null && rules.Count() > 0)
				{
					// Business rules for the chosen business interface are converted into UI rules
					// for the matching UI class.
					return UIRuleConversion.ConvertBusRulesToUIRules(descriptorUIType, rules);
				}
			}
			return null;
		}

		/// <summary>
		/// Injects the business object into the uiobject .
		/// </summary>
		/// <param name="businessObject">The underlying business object.</param>
		public void InjectBusinessObject(ISuperannuationPayrollCategory businessObject)
		{
			// Passes the typed object to the base, which the BusinessObject property casts back to
			// ISuperannuationPayrollCategory on every read.
			base.InjectBusinessObject(businessObject);
		}

		/// <summary>
		/// Method for extending validation results that allows above classes to inject additional validation results.
		/// This method should take the current validation results as specified by 'results' parameter and modify them and return them.
		/// A subclass overriding this method should probably call it's base class' method version.
		/// </summary>
		protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results,
		                                                                              string wrappedPropertyName)
		{
			// New categories get a "basis not selected" error when this property is checked and
			// no contribution basis has been chosen yet, that is while setting the basis has not
			// marked any of the three category kinds.
			if (ExtendUIValidationResultsShouldValidateProperty(wrappedPropertyName, "SuperContributionBasis") &&
				BusinessObject.IsNew && !IsSuperannuationExpensePayrollCategory &&
				!IsSuperannuationDeductionAfterTaxPayrollCategory && !IsSuperannuationDeductionBeforeTaxPayrollCategory)
			{
				results.Add(new UIValidationResult(this, "SuperContributionBasis", Severity.Error,
					UIValidationCode.SuperBasisNotSelected, null, UIViewType.SuperPayrollCategories));
			}

			// The base class version then gets the list, with any added error included, to extend
			// and return.
			return base.ExtendUIValidationResults(results, wrappedPropertyName);
		}
		#endregion
	}
}

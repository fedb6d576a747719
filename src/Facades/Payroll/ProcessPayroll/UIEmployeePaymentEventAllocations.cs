/*
 * Holds up to three payment allocations for an employee payment event. Each slot is filled on
 * first read with a new allocation from the payment event service and flagged IsEmpty, so unused
 * slots are skipped by validation and by the percentage total. Validation gathers results from
 * each non-empty allocation and its banking details. It then adds an error against all three slots
 * when the percentage-type amounts sum above 100. UpdateAllocations and Clone copy the three slot
 * references from another instance rather than the allocation objects themselves.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Interfaces;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
	public class UIEmployeePaymentEventAllocations : UIObject<IUIEmployeePaymentEventAllocations>, IUIEmployeePaymentEventAllocations
	{
		/// <summary>
		/// Null means the slot has not been read yet; the getter replaces null with a placeholder
		/// on demand.
		/// </summary>
		private UIEmployeePaymentEventAllocation _paymentAllocation1;
		private UIEmployeePaymentEventAllocation _paymentAllocation2;
		private UIEmployeePaymentEventAllocation _paymentAllocation3;

		public UIEmployeePaymentEventAllocations()
		{
			_paymentAllocation1 = null;
			_paymentAllocation2 = null;
			_paymentAllocation3 = null;
		}

		public UIEmployeePaymentEventAllocation PaymentAllocation1
		{
			get
			{
				if (_paymentAllocation1 == null)
				{
					// If no service comes back, the getter returns null and leaves the field null,
					// so the next read tries again.
					var service = Context.CreateService<IIntEmployeePaymentEventService>(false);

					if (service != null)
					{
						var paymentAllocation1 = service.GetNewEmployeePaymentEventAllocation();

						_paymentAllocation1 = BuildUIObject<IEmployeePaymentEventAllocation, UIEmployeePaymentEventAllocation>(paymentAllocation1);

						if (_paymentAllocation1 != null)
						{
							// Marks the fresh allocation as a placeholder, so
							// ExtendUIValidationResults and PaymentAllocationCollection ignore it
							// until a caller assigns a real allocation.
							_paymentAllocation1.IsEmpty = true;
						}
					}
				}

				return _paymentAllocation1;
			}
			set 
			{
				// Stores the value as given, including null; a null slot gets a new placeholder on
				// its next read.
				_paymentAllocation1 = value;
				InvokeUIPropertyChanged("PaymentAllocation1");
			}
		}
		
		public UIEmployeePaymentEventAllocation PaymentAllocation2
		{
			get
			{
				if (_paymentAllocation2 == null)
				{
					var service = Context.CreateService<IIntEmployeePaymentEventService>(false);

					if (service != null)
					{
						var paymentAllocation2 = service.GetNewEmployeePaymentEventAllocation();

						_paymentAllocation2 = BuildUIObject<IEmployeePaymentEventAllocation, UIEmployeePaymentEventAllocation>(paymentAllocation2);

						if (_paymentAllocation2 != null)
						{
							_paymentAllocation2.IsEmpty = true;
						}
					}
				}

				return _paymentAllocation2;
			}
			set 
			{
				_paymentAllocation2 = value;
				InvokeUIPropertyChanged("PaymentAllocation2");
			}
		}
		
		public UIEmployeePaymentEventAllocation PaymentAllocation3
		{
			get
			{
				if (_paymentAllocation3 == null)
				{
					var service = Context.CreateService<IIntEmployeePaymentEventService>(false);

					if (service != null)
					{
						var paymentAllocation3 = service.GetNewEmployeePaymentEventAllocation();

						_paymentAllocation3 = BuildUIObject<IEmployeePaymentEventAllocation, UIEmployeePaymentEventAllocation>(paymentAllocation3);

						if (_paymentAllocation3 != null)
						{
							_paymentAllocation3.IsEmpty = true;
						}
					}
				}

				return _paymentAllocation3;
			}
			set 
			{
				_paymentAllocation3 = value;
				InvokeUIPropertyChanged("PaymentAllocation3");
			}
		}


		protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
		{
			var allResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

			// Reading the property first ensures the field holds an allocation before the field
			// itself is used on the next lines.
			if (!PaymentAllocation1.IsEmpty)
			{
				allResults.AddRange(_paymentAllocation1.ValidationResults());
				allResults.AddRange(_paymentAllocation1.BankingDetails.ValidationResults());
			}

			if (!PaymentAllocation2.IsEmpty)
			{
				allResults.AddRange(_paymentAllocation2.ValidationResults());
				allResults.AddRange(_paymentAllocation2.BankingDetails.ValidationResults());
			}

			if (!PaymentAllocation3.IsEmpty)
			{
				allResults.AddRange(_paymentAllocation3.ValidationResults());
				allResults.AddRange(_paymentAllocation3.BankingDetails.ValidationResults());
			}

			// For example, allocations of 60 and 50 by percentage total 110, which is over 100, so
			// the error is added; a total of exactly 100 passes.
			if (IsTotalPercentageInvalid)
			{
				// The same error is attached to all three slot names, so it shows on every slot
				// and not only the one that tipped the total.
				allResults.Add(new UIValidationResult(this, "PaymentAllocation1", VALNEVIK.Huxley.API.Core.Validation.Severity.Error, UIValidationCode.PaymentEventAllocationTotalPercentagesExceed100));
				allResults.Add(new UIValidationResult(this, "PaymentAllocation2", VALNEVIK.Huxley.API.Core.Validation.Severity.Error, UIValidationCode.PaymentEventAllocationTotalPercentagesExceed100));
				allResults.Add(new UIValidationResult(this, "PaymentAllocation3", VALNEVIK.Huxley.API.Core.Validation.Severity.Error, UIValidationCode.PaymentEventAllocationTotalPercentagesExceed100));
			}

			return allResults;
		}

		public UIEmployeePaymentEventAllocations Clone(UIEmployeePaymentEventAllocations allocations)
		{
			if (allocations == null)
			{
				return null;
			}

			// The new instance receives the same allocation references as the source. Reading the
			// source properties may also create placeholders on the source for its empty slots.
			return new UIEmployeePaymentEventAllocations
			{
				PaymentAllocation1 = allocations.PaymentAllocation1,
				PaymentAllocation2 = allocations.PaymentAllocation2,
				PaymentAllocation3 = allocations.PaymentAllocation3
			};
		}

		public virtual void UpdateAllocations(UIEmployeePaymentEventAllocations allocations)
		{
			if (allocations == null)
			{
				return;
			}

			// Suppression stops each of the three assignments from raising its own notification. A
			// single notification, naming only PaymentAllocation1, is raised after all three slots
			// are set.
			SuppressUIPropertyChanged = true;

			PaymentAllocation1 = allocations.PaymentAllocation1;
			PaymentAllocation2 = allocations.PaymentAllocation2;
			PaymentAllocation3 = allocations.PaymentAllocation3;

			SuppressUIPropertyChanged = false;
			InvokeUIPropertyChanged("PaymentAllocation1");
		}

		/// <summary>
		/// Adds AllocationAmount only for non-empty allocations whose type is Percentage;
		/// allocations of any other type do not count toward the 100 limit.
		/// </summary>
		private bool IsTotalPercentageInvalid
		{
			get
			{
				var allocatedTotal = 0m;

				foreach (var kvp in PaymentAllocationCollection)
				{
					var paymentEventAllocation = kvp.Value;

					if (paymentEventAllocation.AllocationType == AllocationType.Percentage)
					{
						allocatedTotal += paymentEventAllocation.AllocationAmount;
					}
				}

				if (allocatedTotal > 100)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// A new dictionary is built on every read. Keys 1 to 3 are slot numbers, and a slot that
		/// is null or empty has no key.
		/// </summary>
		private IDictionary<int, UIEmployeePaymentEventAllocation> PaymentAllocationCollection
		{
			get
			{
				var paymentAllocationCollection = new Dictionary<int, UIEmployeePaymentEventAllocation>();

				AddToCollection(1, PaymentAllocation1, paymentAllocationCollection);
				AddToCollection(2, PaymentAllocation2, paymentAllocationCollection);
				AddToCollection(3, PaymentAllocation3, paymentAllocationCollection);

				return paymentAllocationCollection;
			}
		}
		
		private static void AddToCollection(int allocationkey, UIEmployeePaymentEventAllocation paymentAllocation, IDictionary<int, UIEmployeePaymentEventAllocation> paymentAllocationCollection)
		{
			// The null check covers a slot left null when no service was available.
			if (paymentAllocation != null && !paymentAllocation.IsEmpty)
			{
				paymentAllocationCollection.Add(allocationkey, paymentAllocation);
			}
		}
	}
}

/*
 * A list of line wrappers. It picks each business line's UI type through the line's most specific
 * interfaces, and rebinds existing wrappers in order when a new source list is injected. Expense
 * and superannuation expense business lines each occupy two consecutive UI rows, so rebinding
 * advances the row index twice for them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.Framework.Mapping;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIEmployeePaymentTemplateLineBaseList :
        UIEntityList<UIEmployeePaymentTemplateLineBase, IEmployeePaymentTemplateLineBase>
    {
        #region Constructor

        public UIEmployeePaymentTemplateLineBaseList()
        {
        }

        public UIEmployeePaymentTemplateLineBaseList(IEnumerable<IEmployeePaymentTemplateLineBase> list)
            : base(list)
        {
        }

        #endregion

        #region Methods

        public override void InjectBusinessObjectList(IList<IEmployeePaymentTemplateLineBase> source)
        {
            // A null source leaves both the wrappers and _objectList unchanged.
            if (source == null) return;

            int index = 0;
            foreach (IEmployeePaymentTemplateLineBase item in source)
            {
                // When its an expence line need to add 2 rows, because one is for employer and other one is for superannuation
                if (item is IEmployeePaymentTemplateExpenseLine || item is IEmployeePaymentTemplateSuperannuationExpenseLine)
                {
                    // For source [wage, expense, tax], rows 0 to 3 are bound as wage, expense,
                    // expense, tax. The list must already hold that many rows, or ElementAt
                    // throws.
                    this.ElementAt(index).InjectBusinessObject(item);
                    index++;

                    this.ElementAt(index).InjectBusinessObject(item);
                }
                else
                {
                    this.ElementAt(index).InjectBusinessObject(item);
                }
                index++;
            }

            // The source is stored only after every row has been rebound.
            _objectList = source;
        }

        protected override Type GetNewUIObjectType(IEmployeePaymentTemplateLineBase businessObject)
        {
            var allInterfaces = businessObject.GetType().GetInterfaces();
            // Interfaces inherited through another implemented interface are removed, so the most
            // specific line interfaces are tried before any shared base interface.
            var directInterfaces = allInterfaces.Except(allInterfaces.SelectMany(a => a.GetInterfaces()));

            foreach (Type directInterface in directInterfaces)
            {
                //needs to get the direct interface instead.
                var listOfTypes = UIModel.GetUIModelTypeForBusinessObjectType(directInterface);
                // The first mapped UI type deriving from UIEmployeePaymentTemplateLineBase wins.
                // If no direct interface maps to one, the method returns null.
                if (listOfTypes != null)
                {
                    Type type =
                        listOfTypes.FirstOrDefault(a => typeof(UIEmployeePaymentTemplateLineBase).IsAssignableFrom(a));

                    if (type != null) return type;
                }
            }

            return null;
        }

        #endregion
    }
}

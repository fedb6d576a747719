/*
 * Presents a tax table with its description, revision date and lines. Lines wraps the business
 * object's tax line list in a UITaxTableLineList.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.Model.Facades.Base;


namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{
	public class UITaxTable : UIEntity<ITaxTable>
	{
        #region Constructors

        public UITaxTable(ITaxTable account) : base(account) { }

        #endregion

        #region Properties

        public string Description
        {
            get { return BusinessObject.Description; }
            // A null value is ignored, so the description keeps its earlier value.
            set { if (value != null) BusinessObject.Description = value; }
        }

        public DateTime RevisionDate
        {
            get { return BusinessObject.RevisionDate; }
        }

        public string RevisionDateString
        {
            // Uses the current culture's short date pattern.
            get { return RevisionDate.ToShortDateString(); }
        }

        public UITaxTableLineList Lines
        {
            get
            {
                // Nothing is cached in this class, so each read calls BuildUIObject again with the
                // current TaxLines.
                return BuildUIObject<ITaxTableLine, UITaxTableLineList>(TaxLines);
            }
        }
        
        public IList<ITaxTableLine> TaxLines
        {
            get { return BusinessObject.TaxLines; }
        }

        #endregion

	}
}

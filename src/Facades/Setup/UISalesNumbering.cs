/*
 * Plain data holders for sales numbering setup: one entry per sequence with its display id, event
 * type, name and validation message, plus a flag for separate numbering.
 */
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Facades.Setup
{

    public class UISalesSequence
    {
        public string DisplayID { get; set; }

        public IdentifierSequenceEventType Type { get; set; }

        public string TypeName { get; set; }

        public string ValidationError { get; set; }
    }

    public class UISalesNumbering : UIObject<IUISalesNumbering>
    {
        public bool UseSeparateNumbering { get; set; }

        /// <summary>
        /// Not initialised here, so it stays null until assigned.
        /// </summary>
        public List<UISalesSequence> Sequences { get; set; }
    }
}

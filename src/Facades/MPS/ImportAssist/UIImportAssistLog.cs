/*
 * Import log row for the UI; every property is a plain auto property held on this wrapper rather
 * than read from the IImportAssistLog entity.
 */
using System;
using VALNEVIK.Huxley.API.Entities.MPS.ImportAssist;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.MPS.ImportAssist
{
    public class UIImportAssistLog : UIObject<IImportAssistLog>
    {
        public string Filename { get; set; }

        public DateTime ProcessedDate { get; set; }

        public int NumberofPaymentsReceived { get; set; }

        public string ReceivedtoDateFile { get; set; }

        public int RecordIndex { get; set; }
    }
}

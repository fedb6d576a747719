/*
 * A serializable carrier of a library entry's settings, whose values are copied into a
 * UILibraryItem by that class's LibraryItem constructor.
 */
using System;
using VALNEVIK.Huxley.UI.API;

namespace VALNEVIK.Huxley.UI.Model.Facades.Library
{
    [Serializable]
    public class LibraryItem
    {
        public LibraryItem()
        {
        }

        /// <summary>
        /// These are plain auto-properties with no checks, so any of them may be null or zero.
        /// </summary>
        public string Name { get; set; }
        public string Path { get; set; }
        public string ParentPath { get; set; }
        public LibraryItemType Type { get; set; }
        public string CompanyName { get; set; }
        public string ProductVersion { get; set; }
        public int ProductCode { get; set; }
        public int ComplianceRegion { get; set; }
        public bool Readonly { get; set; }
        public int Interval { get; set; }
        public bool AutoSync { get; set; }
    }
}

/*
 * Builds a name-keyed map of the system tags from a tag list and exposes each letter from A to Z
 * as a string property bound to that tag's label. UICardIdentifier reads the same map through
 * SystemTags to find tag ids, so both classes rely on system tags keyed by those letters being
 * present.
 */
using System.Collections.Generic;

using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Identifiers
{
    public class UIIdentifier : UIObject
    {
        /// <summary>
        /// Keys are tag names; only tags whose business object is marked IsSystem are stored.
        /// </summary>
        private Dictionary<string, UITag> _systemTags;
        /// <summary>
        /// Exposes the live dictionary, not a copy, to code in the same assembly such as
        /// UICardIdentifier.
        /// </summary>
        internal Dictionary<string, UITag> SystemTags { get { return _systemTags; } }

        public UIIdentifier(UITagList tagList)
        {
            _systemTags = new Dictionary<string,UITag>();
            // Non-system tags are skipped; two system tags with the same name make Dictionary.Add
            // throw ArgumentException, so system tag names must be unique in the list.
            foreach(var tag in tagList)
                if(tag.BusinessObject.IsSystem)
                _systemTags.Add(tag.BusinessObject.Name, tag);
        }

        public IEnumerable<UITag> GetAllSystemTags()
        {
            // Returns the dictionary's live value collection, not a snapshot; Dictionary defines
            // no order for it.
            return _systemTags.Values;
        }

        public string IdentifierA
        {
            // Writes go through UITag.Label, which marks the tag dirty only when the text changes;
            // key A must exist or KeyNotFoundException is thrown.
            set { _systemTags["A"].Label = value; }
            get { return _systemTags["A"].Label; }
        }

        public string IdentifierB
        {
            // Same for B: the label lives on the shared UITag, so an edit here is seen by anything
            // else holding that tag.
            set { _systemTags["B"].Label = value; }
            get { return _systemTags["B"].Label; }
        }

        public string IdentifierC
        {
            set { _systemTags["C"].Label = value; }
            get { return _systemTags["C"].Label; }
        }

        public string IdentifierD
        {
            set { _systemTags["D"].Label = value; }
            get { return _systemTags["D"].Label; }
        }

        public string IdentifierE
        {
            set { _systemTags["E"].Label = value; }
            get { return _systemTags["E"].Label; }
        }

        public string IdentifierF
        {
            // Each letter property is a plain pass-through to its tag's label, with no checks or
            // formatting of its own.
            set { _systemTags["F"].Label = value; }
            get { return _systemTags["F"].Label; }
        }

        public string IdentifierG
        {
            set { _systemTags["G"].Label = value; }
            get { return _systemTags["G"].Label; }
        }

        public string IdentifierH
        {
            set { _systemTags["H"].Label = value; }
            get { return _systemTags["H"].Label; }
        }

        public string IdentifierI
        {
            set { _systemTags["I"].Label = value; }
            get { return _systemTags["I"].Label; }
        }

        public string IdentifierJ
        {
            // Reading J's label needs the J entry too; a get on a missing key throws just like a
            // set.
            set { _systemTags["J"].Label = value; }
            get { return _systemTags["J"].Label; }
        }

        public string IdentifierK
        {
            set { _systemTags["K"].Label = value; }
            get { return _systemTags["K"].Label; }
        }

        public string IdentifierL
        {
            set { _systemTags["L"].Label = value; }
            get { return _systemTags["L"].Label; }
        }

        public string IdentifierM
        {
            set { _systemTags["M"].Label = value; }
            get { return _systemTags["M"].Label; }
        }

        public string IdentifierN
        {
            // N's label edit changes the wrapped ITag's Label directly.
            set { _systemTags["N"].Label = value; }
            get { return _systemTags["N"].Label; }
        }

        public string IdentifierO
        {
            set { _systemTags["O"].Label = value; }
            get { return _systemTags["O"].Label; }
        }

        public string IdentifierP
        {
            set { _systemTags["P"].Label = value; }
            get { return _systemTags["P"].Label; }
        }

        public string IdentifierQ
        {
            set { _systemTags["Q"].Label = value; }
            get { return _systemTags["Q"].Label; }
        }

        public string IdentifierR
        {
            // Setting R to its current label leaves the tag's dirty flag as it was.
            set { _systemTags["R"].Label = value; }
            get { return _systemTags["R"].Label; }
        }

        public string IdentifierS
        {
            set { _systemTags["S"].Label = value; }
            get { return _systemTags["S"].Label; }
        }

        public string IdentifierT
        {
            set { _systemTags["T"].Label = value; }
            get { return _systemTags["T"].Label; }
        }

        public string IdentifierU
        {
            set { _systemTags["U"].Label = value; }
            get { return _systemTags["U"].Label; }
        }

        public string IdentifierV
        {
            // V follows the same keyed lookup on each access; nothing is cached here.
            set { _systemTags["V"].Label = value; }
            get { return _systemTags["V"].Label; }
        }

        public string IdentifierW
        {
            set { _systemTags["W"].Label = value; }
            get { return _systemTags["W"].Label; }
        }

        public string IdentifierX
        {
            set { _systemTags["X"].Label = value; }
            get { return _systemTags["X"].Label; }
        }

        public string IdentifierY
        {
            set { _systemTags["Y"].Label = value; }
            get { return _systemTags["Y"].Label; }
        }

        public string IdentifierZ
        {
            // Z is the last letter; labels outside A to Z are reachable only through
            // GetAllSystemTags.
            set { _systemTags["Z"].Label = value; }
            get { return _systemTags["Z"].Label; }
        }
    }
}

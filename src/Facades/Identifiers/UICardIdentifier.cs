/*
 * Exposes each of the system tags keyed A to Z as a boolean for one card, where true means the
 * tag's id is in the card's Tags collection. The tag lookup comes from a shared UIIdentifier, and
 * every property reads and edits the card's Tags directly, so changes show on the card at once.
 * The constructor copies the card's tag ids so that Undo can restore them; nothing else updates
 * that copy. A letter whose tag is missing from the identifier's dictionary throws on get or set.
 */
using System;
using System.Linq;

using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;

namespace VALNEVIK.Huxley.UI.Model.Facades.Identifiers
{
    public class UICardIdentifier : UIObject
    {
        /// <summary>
        /// Source of the letter-to-tag map; each property resolves its tag id through SystemTags on
        /// every access instead of caching it.
        /// </summary>
        private UIIdentifier _tags;
        /// <summary>
        /// Card whose Tags collection the properties change in place.
        /// </summary>
        private UICard _card;
        /// <summary>
        /// Tag ids as they were at construction; ToArray makes a separate array, so later edits to
        /// the card's tags leave it unchanged.
        /// </summary>
        private int[] _undo;

        public UICardIdentifier(UIIdentifier systemIdentifier, UICard card)
        {
            _tags = systemIdentifier;
            _card = card;
            // The card must not be null, since its Tags are read here.
            _undo = card.Tags.ToArray();
        }

        /// <summary>
        /// Restores the construction-time ids, not the state before the last change; it can be
        /// called any number of times and repeats the same restore each time.
        /// </summary>
        public void Undo()
        {
            // clean the current list and assign the previous state to the card.
            _card.Tags.Clear();
            // Re-adds the ids in snapshot order after Clear so the card's collection again holds
            // exactly the snapshot.
            foreach(var id in _undo)
                _card.Tags.Add(id);
        }

        /// <summary>
        /// True when the id of system tag A is in the card's Tags; the tag is found under the key A
        /// in the identifier's dictionary.
        /// </summary>
        public bool IsCheckedIdentifierA
        {
            get { return _card.Tags.Contains(_tags.SystemTags["A"].Id); }
            set
            {

                // Comparing with the current state first means setting true when already checked,
                // or false when already unchecked, changes nothing on the card.
                if(IsCheckedIdentifierA != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["A"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["A"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as A for the tag keyed B: the getter tests membership, the setter adds or
        /// removes that id only on a real change.
        /// </summary>
        public bool IsCheckedIdentifierB
        {
            get { return _card.Tags.Contains(_tags.SystemTags["B"].Id); }
            set
            {
                if(IsCheckedIdentifierB != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["B"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["B"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Checked state of tag C; if the identifier holds no system tag named C, both getter and
        /// setter throw KeyNotFoundException from the dictionary lookup.
        /// </summary>
        public bool IsCheckedIdentifierC
        {
            get { return _card.Tags.Contains(_tags.SystemTags["C"].Id); }
            set
            {
                if(IsCheckedIdentifierC != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["C"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["C"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tag D toggle; the change takes effect on the card's Tags immediately and is reverted
        /// only by Undo, which restores the construction-time ids.
        /// </summary>
        public bool IsCheckedIdentifierD
        {
            get { return _card.Tags.Contains(_tags.SystemTags["D"].Id); }
            set
            {
                if(IsCheckedIdentifierD != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["D"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["D"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Reads and toggles tag E's id; example: an unchecked E set to true adds E's id, and
        /// setting true again does nothing.
        /// </summary>
        public bool IsCheckedIdentifierE
        {
            get { return _card.Tags.Contains(_tags.SystemTags["E"].Id); }
            set
            {
                if(IsCheckedIdentifierE != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["E"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["E"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tag F toggle; unchecking calls Remove only when the id is present, because the getter
        /// comparison screens out the no-change case.
        /// </summary>
        public bool IsCheckedIdentifierF
        {
            get { return _card.Tags.Contains(_tags.SystemTags["F"].Id); }
            set
            {
                if(IsCheckedIdentifierF != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["F"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["F"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Membership of tag G's id; the tag is resolved by key each time, so this follows the
        /// dictionary's current entry for G.
        /// </summary>
        public bool IsCheckedIdentifierG
        {
            get { return _card.Tags.Contains(_tags.SystemTags["G"].Id); }
            set
            {
                if(IsCheckedIdentifierG != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["G"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["G"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tag H checked state, using the same guarded add-or-remove as the other letters.
        /// </summary>
        public bool IsCheckedIdentifierH
        {
            get { return _card.Tags.Contains(_tags.SystemTags["H"].Id); }
            set
            {
                if(IsCheckedIdentifierH != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["H"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["H"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tag I; setting false removes its id from the card, and Undo puts it back if it was
        /// present at construction.
        /// </summary>
        public bool IsCheckedIdentifierI
        {
            get { return _card.Tags.Contains(_tags.SystemTags["I"].Id); }
            set
            {
                if(IsCheckedIdentifierI != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["I"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["I"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tag J toggle; the setter's first step re-reads the getter, so an assignment that changes
        /// the state looks up J in the dictionary twice.
        /// </summary>
        public bool IsCheckedIdentifierJ
        {
            get { return _card.Tags.Contains(_tags.SystemTags["J"].Id); }
            set
            {
                if(IsCheckedIdentifierJ != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["J"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["J"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tag K checked state; reading it costs one dictionary lookup and one Contains on the
        /// card's Tags.
        /// </summary>
        public bool IsCheckedIdentifierK
        {
            get { return _card.Tags.Contains(_tags.SystemTags["K"].Id); }
            set
            {
                if(IsCheckedIdentifierK != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["K"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["K"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tag L toggle; like every letter here, it works only with the system tag's id, never its
        /// label.
        /// </summary>
        public bool IsCheckedIdentifierL
        {
            get { return _card.Tags.Contains(_tags.SystemTags["L"].Id); }
            set
            {
                if(IsCheckedIdentifierL != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["L"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["L"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tag M; setting true after its construction-time id was removed restores membership
        /// without needing Undo.
        /// </summary>
        public bool IsCheckedIdentifierM
        {
            get { return _card.Tags.Contains(_tags.SystemTags["M"].Id); }
            set
            {
                if(IsCheckedIdentifierM != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["M"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["M"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tag N checked state, using the same guarded add-or-remove against the card's Tags.
        /// </summary>
        public bool IsCheckedIdentifierN
        {
            get { return _card.Tags.Contains(_tags.SystemTags["N"].Id); }
            set
            {
                if(IsCheckedIdentifierN != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["N"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["N"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tag O toggle; a card edited through several of these properties keeps one Undo snapshot
        /// shared by all of them.
        /// </summary>
        public bool IsCheckedIdentifierO
        {
            get { return _card.Tags.Contains(_tags.SystemTags["O"].Id); }
            set
            {
                if(IsCheckedIdentifierO != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["O"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["O"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tag P; example: checked at construction, unchecked by the UI, then Undo clears all tags
        /// and re-adds P's id along with the other original ids.
        /// </summary>
        public bool IsCheckedIdentifierP
        {
            get { return _card.Tags.Contains(_tags.SystemTags["P"].Id); }
            set
            {
                if(IsCheckedIdentifierP != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["P"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["P"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tag Q checked state; needs both the identifier entry for Q and the card given to the
        /// constructor.
        /// </summary>
        public bool IsCheckedIdentifierQ
        {
            get { return _card.Tags.Contains(_tags.SystemTags["Q"].Id); }
            set
            {
                if(IsCheckedIdentifierQ != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["Q"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["Q"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tag R toggle; the no-change check keeps repeated bindings from re-adding or re-removing
        /// the id.
        /// </summary>
        public bool IsCheckedIdentifierR
        {
            get { return _card.Tags.Contains(_tags.SystemTags["R"].Id); }
            set
            {
                if(IsCheckedIdentifierR != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["R"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["R"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tag S; membership is decided by the id alone, so any entry in the card's Tags equal to
        /// S's tag id counts as checked.
        /// </summary>
        public bool IsCheckedIdentifierS
        {
            get { return _card.Tags.Contains(_tags.SystemTags["S"].Id); }
            set
            {
                if(IsCheckedIdentifierS != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["S"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["S"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tag T checked state, resolved through the key T on each access.
        /// </summary>
        public bool IsCheckedIdentifierT
        {
            get { return _card.Tags.Contains(_tags.SystemTags["T"].Id); }
            set
            {
                if(IsCheckedIdentifierT != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["T"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["T"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tag U toggle with the same guarded add-or-remove.
        /// </summary>
        public bool IsCheckedIdentifierU
        {
            get { return _card.Tags.Contains(_tags.SystemTags["U"].Id); }
            set
            {
                if(IsCheckedIdentifierU != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["U"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["U"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tag V; changes go straight to the card and are not tracked per property, only through
        /// the whole-list Undo snapshot.
        /// </summary>
        public bool IsCheckedIdentifierV
        {
            get { return _card.Tags.Contains(_tags.SystemTags["V"].Id); }
            set
            {
                if(IsCheckedIdentifierV != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["V"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["V"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tag W checked state; an unchecked W that is set to false makes no call on the card's
        /// Tags.
        /// </summary>
        public bool IsCheckedIdentifierW
        {
            get { return _card.Tags.Contains(_tags.SystemTags["W"].Id); }
            set
            {
                if(IsCheckedIdentifierW != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["W"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["W"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tag X toggle, reading and writing the id from the identifier's X entry.
        /// </summary>
        public bool IsCheckedIdentifierX
        {
            get { return _card.Tags.Contains(_tags.SystemTags["X"].Id); }
            set
            {
                if(IsCheckedIdentifierX != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["X"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["X"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tag Y checked state; if Y is missing from the dictionary, any access throws.
        /// </summary>
        public bool IsCheckedIdentifierY
        {
            get { return _card.Tags.Contains(_tags.SystemTags["Y"].Id); }
            set
            {
                if(IsCheckedIdentifierY != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["Y"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["Y"].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tag Z, the last of the twenty-six letter properties, each following the same membership
        /// test on get and guarded change on set.
        /// </summary>
        public bool IsCheckedIdentifierZ
        {
            get { return _card.Tags.Contains(_tags.SystemTags["Z"].Id); }
            set
            {
                if(IsCheckedIdentifierZ != value)
                {
                    if(value) // if checked, add the id.
                    {
                        _card.Tags.Add(_tags.SystemTags["Z"].Id);
                    }
                    else // otherwise delete it.
                    {
                        _card.Tags.Remove(_tags.SystemTags["Z"].Id);
                    }
                }
            }
        }
    }
}

/*
 * Gives serializable XML elements five lazily built WPF commands (copy, cut, paste, new, delete),
 * each of which only raises the matching event with the element as sender, leaving the actual work
 * to subscribers. Paste stays disabled unless a derived class overrides AllowPaste. Clone builds a
 * new instance of the runtime type and copies its public fields through reflection. It clones
 * cloneable values and the cloneable entries of lists and dictionaries, so the copy can get its
 * own collections instead of the source's.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Xml.Schema;
using GalaSoft.MvvmLight.CommandWpf;
using Common.Interfaces.DomainObjects;

namespace Common.Helpers
{
    [Serializable]
    public abstract class CopyPasteBase : ExtendedXmlElement, ICloneable, ICopyPasteBase
    {
        /// <summary>
        /// The event backing fields are excluded from serialization, so a serialized or
        /// deserialized element carries no subscribers; they are also private, so Clone does not
        /// copy them.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler Copy;
        [field: NonSerialized]
        public event EventHandler Paste;
        [field: NonSerialized]
        public event EventHandler Cut;
        [field: NonSerialized]
        public event EventHandler NewObject;
        [field: NonSerialized]
        public event EventHandler DeleteObject;

        protected CopyPasteBase(String name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Each command is built on first read and cached in its field; after deserialization the
        /// NonSerialized field is null, so a fresh command is made on the next read.
        /// </summary>
        public RelayCommand CopyCommand
        {
            get { return _copyCommand ?? (_copyCommand = new RelayCommand(copy)); }
        }

        public RelayCommand CutCommand
        {
            get { return _cutCommand ?? (_cutCommand = new RelayCommand(cut)); }
        }

        /// <summary>
        /// Paste is the only command with a can-execute check; with the base AllowPaste it never
        /// runs.
        /// </summary>
        public RelayCommand PasteCommand
        {
            get { return _pasteCommand ?? (_pasteCommand = new RelayCommand(paste, AllowPaste)); }
        }

        public RelayCommand NewObjectCommand
        {
            get { return _newObjectCommand ?? (_newObjectCommand = new RelayCommand(newObject)); }
        }

        public RelayCommand DeleteObjectCommand
        {
            get { return _deleteObjectCommand ?? (_deleteObjectCommand = new RelayCommand(deleteObject)); }
        }

        protected virtual Boolean AllowPaste()
        {
            return false;
        }

        /// <summary>
        /// Raising an event with no subscribers does nothing; every command handler below follows
        /// this pattern.
        /// </summary>
        private void newObject()
        {
            if (NewObject != null)
                NewObject(this, EventArgs.Empty);
        }

        private void deleteObject()
        {
            if (DeleteObject != null)
                DeleteObject(this, EventArgs.Empty);
        }

        private void copy()
        {
            if (Copy != null)
                Copy(this, EventArgs.Empty);
        }

        private void cut()
        {
            if (Cut != null)
                Cut(this, EventArgs.Empty);
        }

        private void paste()
        {
            if (Paste != null)
                Paste(this, EventArgs.Empty);
        }

        #region ICloneable Members

        public Object Clone()
        {
            // The runtime type needs a public parameterless constructor; the field writes below
            // overwrite whatever that constructor set.
            var cl = Activator.CreateInstance(GetType());
            // Source and copy fields are read from the same runtime type, and count walks both
            // arrays in step. Only public fields are taken, so cached commands and event handlers
            // are not copied.
            var members = cl.GetType().GetFields();

            var count = 0;
            foreach (var info in GetType().GetFields())
            {
                var iCloneType = info.FieldType.GetInterface("ICloneable", true);
                if (iCloneType != null)
                {
                    // A public field whose type is ICloneable is cloned when it holds a value; a
                    // null value stays null.
                    var cln = (ICloneable)info.GetValue(this);
                    members[count].SetValue(cl, cln != null ? cln.Clone() : null);
                }
                else
                {
                    // Values that are not cloneable, such as a List<T>, are copied by reference
                    // here; the collection step below gives the copy its own collection when
                    // needed.
                    members[count].SetValue(cl, info.GetValue(this));
                }

                var iEnumerableType = info.FieldType.GetInterface("IEnumerable", true);
                // A null collection is skipped, leaving the null already set.
                if (iEnumerableType != null && info.GetValue(this) != null)
                {
                    var enm = (IEnumerable)info.GetValue(this);

                    var iListType = members[count].FieldType.GetInterface("IList", true);
                    var iDictionaryType = members[count].FieldType.GetInterface("IDictionary", true);

                    var insex = 0;
                    if (iListType != null)
                    {
                        // The copy's list holds the value set above, or its own copy of the list
                        // when that value is shared with this element. Each cloneable element is
                        // replaced at the same index, so the list keeps its length and order.
                        var list = (IList)members[count].GetValue(cl);
                        foreach (var item in enm)
                        {
                            iCloneType = item == null ? null : item.GetType().GetInterface("ICloneable", true);
                            if (iCloneType != null)
                            {
                                var cln = (ICloneable)item;
                                // Example: a List<T> field with three cloneable items is shared
                                // after the first step, so the first cloneable item builds a new
                                // list of the same type holding the same three references, and
                                // then each index receives a clone. An array was already copied by
                                // its own Clone, so its slots are overwritten without building a
                                // new list. If no item is cloneable, the copy keeps sharing the
                                // list.
                                if (ReferenceEquals(list, enm))
                                {
                                    list = (IList)Activator.CreateInstance(enm.GetType());
                                    foreach (var element in enm)
                                        list.Add(element);
                                    members[count].SetValue(cl, list);
                                }
                                list[insex] = cln.Clone();
                            }
                            // The index also advances for null and non-cloneable items, so it
                            // always equals the item's position in the source.
                            insex++;
                        }
                    }
                    else if (iDictionaryType != null)
                    {
                        // The copy's dictionary holds the value set above, or its own copy of it
                        // when that value is shared with this element. Each cloneable value is
                        // replaced under its existing key, so the set of keys stays the same.
                        var dictionary = (IDictionary)members[count].GetValue(cl);

                        insex = 0;
                        foreach (DictionaryEntry item in enm)
                        {
                            iCloneType = item.Value == null ? null : item.Value.GetType().GetInterface("ICloneable", true);
                            if (iCloneType != null)
                            {
                                var cln = (ICloneable)item.Value;
                                if (ReferenceEquals(dictionary, enm))
                                {
                                    dictionary = (IDictionary)Activator.CreateInstance(enm.GetType());
                                    foreach (DictionaryEntry entry in enm)
                                        dictionary.Add(entry.Key, entry.Value);
                                    members[count].SetValue(cl, dictionary);
                                }
                                // By this point the dictionary being written is never the source
                                // being enumerated, so assigning during the loop does not disturb
                                // it.
                                dictionary[item.Key] = cln.Clone();
                            }
                            insex++;
                        }
                    }
                }

                // count advances for every field, keeping members[count] aligned with info.
                count++;
            }
            return cl;
        }

        #endregion

        #region Members

        [NonSerialized] private RelayCommand _copyCommand = null;
        [NonSerialized] private RelayCommand _cutCommand = null;
        [NonSerialized] private RelayCommand _pasteCommand = null;
        [NonSerialized] private RelayCommand _newObjectCommand = null;
        [NonSerialized] private RelayCommand _deleteObjectCommand = null;

        #endregion
    }
}

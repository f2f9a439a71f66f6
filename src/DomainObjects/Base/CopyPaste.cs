using System;
using System.Collections;
using System.Reflection;
using GalaSoft.MvvmLight.CommandWpf;
using Common.Interfaces.DomainObjects;
using UIController.Helpers;

namespace DomainObjects.Base
{
    /// <summary>
    /// Base for domain objects. Commands only raise events; the owner does the real copy, paste,
    /// create or delete work.
    /// </summary>
    [Serializable]
    public abstract class CopyPaste : NotifyPropertyChangedBase, ICloneable, ICopyPasteBase
    {

        #region Колбэки
        /// <summary>
        /// Event handlers are excluded from binary serialization, so subscribers are not serialized
        /// with the object or needed to deserialize it.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler Copy;
        [field: NonSerialized]
        public event EventHandler Paste;
        [field: NonSerialized]
        public event EventHandler NewObject;
        [field: NonSerialized]
        public event EventHandler DeleteObject;
        #endregion

        #region Команды
        /// <summary>
        /// Commands are not serialized. They are created lazily on first access, including after
        /// deserialization.
        /// </summary>
        [NonSerialized]
        private RelayCommand _copyCommand;
        public RelayCommand CopyCommand
        {
            get
            {
                return _copyCommand ?? (_copyCommand = new RelayCommand(copy));
            }
        }

        [NonSerialized]
        private RelayCommand _pasteCommand;
        public RelayCommand PasteCommand
        {
            get
            {
                return _pasteCommand ?? (_pasteCommand = new RelayCommand(paste, allowPaste));
            }
        }

        [NonSerialized]
        private RelayCommand _newObjectCommand;
        public RelayCommand NewObjectCommand
        {
            get
            {
                return _newObjectCommand ?? (_newObjectCommand = new RelayCommand(newObject));
            }
        }

        [NonSerialized]
        private RelayCommand _deleteObjectCommand;
        public RelayCommand DeleteObjectCommand
        {
            get
            {
                return _deleteObjectCommand ?? (_deleteObjectCommand = new RelayCommand(deleteObject));
            }
        }
        #endregion

        /// <summary>
        /// При необходимости может быть виртуальным.
        /// </summary>
        protected virtual bool allowPaste()
        {
            // Paste is disabled unless a derived class overrides this.
            return false;
        }

        private void newObject()
        {
            if (NewObject != null) NewObject(this, EventArgs.Empty);
        }

        private void deleteObject()
        {
            if (DeleteObject != null) DeleteObject(this, EventArgs.Empty);
        }

        private void copy()
        {
            if(Copy!=null)Copy(this, EventArgs.Empty);
        }

        private void paste()
        {
            if(Paste!=null)Paste(this, EventArgs.Empty);
        }

        /// <summary>
        /// Создает новый объект с копиями всех полей текущего экземпляра
        /// </summary>
        /// <returns>Глубокий клон</returns>
        public object Clone() //реализуем интерфейс ICloneable 
        {
            // Requires a public parameterless constructor on the derived type.
            object newObj = Activator.CreateInstance(GetType());
            // Only public instance fields are copied. Both arrays come from the same type, so
            // fis[j] matches fi by position.
            FieldInfo[] fis = newObj.GetType().GetFields();
            int j = 0;
            //проходим по всем полям целевого кооператора
            foreach (FieldInfo fi in GetType().GetFields())
            {
                //если поддерживает интерфейс ICloneable, то вызываем Clone()
                Type icl = fi.FieldType.GetInterface("ICloneable", true);
                if (icl != null)
                {
                    // A null field of a cloneable type stays null.
                    ICloneable iCopy = (ICloneable)fi.GetValue(this);
                    fis[j].SetValue(newObj, iCopy == null ? null : iCopy.Clone());
                }
                else
                    fis[j].SetValue(newObj, fi.GetValue(this));
                //если у поля есть интерфейс коллекции, то копируем его содержимое
                Type ie = fi.FieldType.GetInterface("IEnumerable", true);
                // Strings are IEnumerable but not IList or IDictionary, so nothing more is done
                // for them.
                if (ie != null && fi.GetValue(this) != null)
                {
                    //копируем эл-ты коллекции
                    IEnumerable e = (IEnumerable)fi.GetValue(this);
                    //если есть интерфейс IList то копируем по индексу
                    Type iList = fis[j].FieldType.GetInterface("IList", true);
                    Type iDic = fis[j].FieldType.GetInterface("IDictionary", true);
                    int k = 0;
                    if (iList != null)
                    {
                        // Clones replace items in place in the copied list. A list shared with
                        // the source is first replaced by a new list with the same items.
                        IList list = (IList)fis[j].GetValue(newObj);
                        if (ReferenceEquals(list, e) && !list.IsReadOnly && !list.IsFixedSize)
                        {
                            list = (IList)Activator.CreateInstance(list.GetType());
                            foreach (object o in e) list.Add(o);
                            fis[j].SetValue(newObj, list);
                        }
                        foreach (object item in e)
                        {
                            icl = item == null ? null : item.GetType().GetInterface("ICloneable", true);
                            if (icl != null)
                            {
                                ICloneable iCopy = (ICloneable)item;
                                list[k] = iCopy.Clone();
                            }
                            k++;
                        }
                    }
                    //если словарь (Dictionary), то копируем по ключу
                    else if (iDic != null)
                    {
                        IDictionary dic = (IDictionary)fis[j].GetValue(newObj);
                        k = 0;
                        // A dictionary shared with the source is first replaced by a new one
                        // with the same entries.
                        if (ReferenceEquals(dic, e) && !dic.IsReadOnly && !dic.IsFixedSize)
                        {
                            dic = (IDictionary)Activator.CreateInstance(dic.GetType());
                            foreach (DictionaryEntry de in e) dic.Add(de.Key, de.Value);
                            fis[j].SetValue(newObj, dic);
                        }
                        foreach (DictionaryEntry item in e)
                        {
                            //если значение словаря поддерживает ICloneable, то делаем его копию
                            icl = item.Value == null ? null : item.Value.GetType().GetInterface("ICloneable", true);
                            if (icl != null)
                            {
                                ICloneable iCopy = (ICloneable)item.Value;
                                dic[item.Key] = iCopy.Clone();
                            }
                            k++;
                        }
                    }
                }
                j++;
            }
            return newObj;
        }

    }
}

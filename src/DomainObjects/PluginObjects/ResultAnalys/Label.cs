/*
 * Groups result elements for ExpressionType. ResultItems are the group's elements, and
 * ReferedFields are objects whose RefKey ExpressionType points at the group's tree node.
 */
using System.Collections.ObjectModel;
using System.Xml.Schema;
using Common.Interfaces.DomainObjects;
using DomainObjects.Helpers;
using UIController.Helpers;

namespace DomainObjects.PluginObjects.ResultAnalys
{
    public class Label : NotifyPropertyChangedBase, ILabel
    {
        private int _key;

        public Label()
        {
            ResultItems = new ObservableCollection<IResultElementType>();
            ReferedFields = new ObservableCollection<object>();
        }

        /// <summary>
        /// Ignores the schema and runs only the default constructor.
        /// </summary>
        public Label(XmlSchema s) : this() { }

        public ObservableCollection<object> ReferedFields { get; set; }

        public ObservableCollection<IResultElementType> ResultItems { get; set; }

        /// <summary>
        /// Set by ExpressionType to the label's 1-based position.
        /// </summary>
        public int Key
        {
            get { return _key; }
            set
            {
                _key = value;
                RaisePropertyChanged("Key");
            }
        }

        public string ItemName
        {
            get { return "Label"; }
        }

        /// <summary>
        /// Set to a tree node's RefKey when the label is rebuilt from a parsed tree.
        /// </summary>
        public int ParsedParamId { get; set; }
    }
}

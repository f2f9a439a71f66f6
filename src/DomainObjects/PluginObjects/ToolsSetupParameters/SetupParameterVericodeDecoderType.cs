/*
 * Names a decoder setup item after its selected symbology and numbers it through Key against
 * siblings of the same name. AddSetupParamenter and RemoveSetupParamenter capture the siblings;
 * after that, a symbology change renames the item and renumbers the group it left and the group it
 * joined. A name held by one item gets Key 0, one held by several gets keys 1 to n.
 */
using System.Runtime.Serialization;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using System.Collections.Generic;
using System;
using System.Linq;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.ToolsSetupParameters
{
    [DataContract]
    public class SetupParameterVericodeDecoderType : SetupParameterBase, ISetupParameterVericodeDecoderType
    {
        /// <summary>
        /// Deferred LINQ query, so each enumeration re-reads the passed collection's current
        /// contents; null until Add or Remove runs, which turns off renumbering on symbology
        /// change.
        /// </summary>
        IEnumerable<ISetupParameterVericodeDecoderType> _vericodeDecoders;
        public SetupParameterVericodeDecoderType(string name, IExtendedXmlDocument doc, System.Xml.Schema.XmlSchema schema)
            : base(name, doc, schema)
        {
            ((_params["searchingsymbology"] as Param<int>)).ValueChanged += SymbologyChanged;
            SupportedParentItems.Add(typeof (IImageAcquisitionRecipeType).Name, int.MaxValue);
            // TrimStart drops the leading 'I', so this key is "SetupParameterFilterType".
            SupportedParentItems.Add(typeof (ISetupParameterFilterType).Name.TrimStart('I'), int.MaxValue);
        }

        private int _key;
        public override int Key
        {
            get { return _key; }
            set
            {
                _key = value;
                RaisePropertyChanged("Key");
            }
        }    

        private string _name;
        public override string ItemName
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("ItemName");
            }
        }    

        /// <summary>
        /// Example: items named A with keys 1, 2, 3; one switches to B, so the other two A items
        /// become 1 and 2 and the lone B gets 0.
        /// </summary>
        private void SymbologyChanged(object sender, EventArgs e)
        {
            if(_vericodeDecoders!=null)
            {
                var str=    ItemName;
                CreateName();

                NumerationItem(str);
                NumerationItem(ItemName);
            }
        }

        public override void AddSetupParamenter(SetupParameterBase parameter, IEnumerable<SetupParameterBase> setupParamenter)
        {
            _vericodeDecoders = setupParamenter.Where(s => s is ISetupParameterVericodeDecoderType).Cast<ISetupParameterVericodeDecoderType>();
            CreateName();
            NumerationItem(parameter.ItemName);
            
        }
        void NumerationItem(string name)
        {
            var res = _vericodeDecoders.Where(s => s.ItemName == name);
            int i = 0;
            if (res.Count() == 1)
                res.First().Key = i;
            else
                foreach (var vericodeDecoderType in res)
                {
                    // Keys follow the enumeration order of the sibling collection.
                    vericodeDecoderType.Key = ++i;
                }
        }

        public override void RemoveSetupParamenter(SetupParameterBase parameter, IEnumerable<SetupParameterBase> setupParamenter)
        {
            _vericodeDecoders = setupParamenter.Where(s => s is ISetupParameterVericodeDecoderType).Cast<ISetupParameterVericodeDecoderType>();
            NumerationItem(parameter.ItemName);
        }

   
        void CreateName()
        {
            // The symbology int is a position in the schema's enumVericodeSymbology list, so its
            // values must match that list's order.
            ItemName = ExtendedXmlElement.GetEnumeration("enumVericodeSymbology", (_params["searchingsymbology"] as Param).Schema)[(_params["searchingsymbology"] as Param<int>).Value];

        }


        #region Public Methods

        ///<summary>
        /// Provides the name of the Xsd type for the specific object.
        ///</summary>
        protected override string GetXsdTypeName()
        {
            return "setupParameterVericodeDecoderType";
        }

        ///<summary>
        /// Provides the element name for the specific object.
        ///</summary>
        protected override string GetElementName()
        {
            return "setupparametervericodedecoder";
        }

        #endregion
    }
}

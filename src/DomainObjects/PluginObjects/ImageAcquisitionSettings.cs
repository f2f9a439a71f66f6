/*
 * Holds the recipe list under "imageacquisitionrecipe" together with other parameters. Its own
 * PreSerialize writes every parameter according to its runtime type. At serialization time it
 * rebuilds the acquisition sequence so that the sequence holds one entry per current recipe, in
 * list order. The Add, Insert and Remove helpers pair each collection change with adding or
 * removing the recipe's subscription, and Add and Remove also raise a change notification for the
 * list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Xml;
using System.Xml.Schema;
using DomainObjects.Base;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using System;

namespace DomainObjects.PluginObjects
{
	public class ImageAcquisitionSettings : DomainObjectBase, IImageAcquisitionSettingsType
    {
        public ImageAcquisitionSettings(string name, IExtendedXmlDocument doc, XmlSchema schema) :
            base(name, doc, schema)
        {
            NumerationItem();
            // Only changes made to the collection present at construction reach this handler.
            ImageAcquisitionRecipes.CollectionChanged += ImageAcquisitionRecipesOnCollectionChanged;
        }

        private void ImageAcquisitionRecipesOnCollectionChanged(object sender,
            NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Only Add and Remove actions renumber; Replace, Move and Reset do not.
            if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Add ||
                notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Remove)
                NumerationItem();
        }

        public ISerializableObservableCollection<IImageAcquisitionRecipeType> ImageAcquisitionRecipes 
        {
            // `as` returns null if the entry is not this collection type. The setter replaces the
            // stored collection, but the handler attached in the constructor stays with the
            // collection that was there when the object was built.
            get { return _params["imageacquisitionrecipe"] as SerializableObservableCollection<IImageAcquisitionRecipeType>; }
            set { _params["imageacquisitionrecipe"] = value; }
        }

        private void NumerationItem()
        {
        }

        protected override string GetXsdTypeName()
        {
            return "imageAcquisitionSettingsType";
        }

        protected override string GetElementName()
        {
            return typeof(ImageAcquisitionSettings).Name.ToLower();
        }

        /// <summary>
        /// Walks every parameter and chooses a writer by runtime type. The recipe collection, int,
        /// bool and string parameters and the sequence each get their own branch; any other type is
        /// logged as an error and skipped. It returns false because it has already written every
        /// parameter itself.
        /// </summary>
        protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
        {
            foreach (var paramName in _params.Keys)
            {
                if (_params[paramName] is ObservableCollection<IImageAcquisitionRecipeType>)
                    SerializeImageAcquisitionRecipes(xmlDoc, element, paramName);
                else if (_params[paramName] is Param<int>)
                {
                    var intParamElement = xmlDoc.CreateElement(paramName);
                    (_params[paramName] as Param<int>).Serialize(xmlDoc, intParamElement);
                    element.AppendChild(intParamElement);
                }
                else if (_params[paramName] is Param<bool>)
                {
                    var boolParamElement = xmlDoc.CreateElement(paramName);
                    (_params[paramName] as Param<bool>).Serialize(xmlDoc, boolParamElement);
                    element.AppendChild(boolParamElement);
                }
                else if (_params[paramName] is Param<string>)
                {
                    var boolParamElement = xmlDoc.CreateElement(paramName);
                    (_params[paramName] as Param<string>).Serialize(xmlDoc, boolParamElement);
                    element.AppendChild(boolParamElement);
                }
                else if ( _params[paramName] is ImageAcquisitionSequence )
                {
                    SerializeImageAcquisitionSequence(xmlDoc, element, paramName);
                }
                else 
                    log(ApplicationDiagnostics.logLevels.Error, SERIALIZE_LOG_MESSAGE, GetType().Name, paramName,
                        _params[paramName].GetType().ToString());
            }
            return false;
        }

        /// <summary>
        /// Serializing changes state: the sequence is cleared and refilled on every call. For
        /// example, recipes with ParamId 3 and 5 yield two items with paramRefKey "3" and "5", in
        /// that order. A null recipe fails IsCompatible and is left out, and the refilled sequence
        /// is then written under paramName.
        /// </summary>
        private void SerializeImageAcquisitionSequence(XmlDocument doc, XmlElement element, string paramName)
        {
            ImageAcquisitionSequence iaSequence = _params[paramName] as ImageAcquisitionSequence;
            iaSequence.ImageAcquisitionSequenceItems.Clear();
            foreach (var recipe in ImageAcquisitionRecipes)
            {
                var iasItem = new ImageAcquisitionSequenceItem((OwnerDocument as IExtendedXmlDocument), _baseSchema);
                iasItem.RefKey = recipe.ParamId;
                if (iasItem.IsCompatible(recipe))
                {
                    iaSequence.ImageAcquisitionSequenceItems.Add(iasItem);
                }
            }
            base.SerializeObject((DomainObjectBase)_params[paramName], doc, element, paramName);
        }

        /// <summary>
        /// The subscription is removed before the recipe leaves the list, mirroring
        /// AddImageAcquisitinRecipe.
        /// </summary>
        public void RemoveImageAcquisitinRecipe(IImageAcquisitionRecipeType recipe)
        {
            RemoveSubscription(recipe);
            ImageAcquisitionRecipes.Remove(recipe);
            RaisePropertyChanged("ImageAcquisitionRecipes");
        }

        public void AddImageAcquisitinRecipe(IImageAcquisitionRecipeType recipe)
        {
            AddSubscription(recipe);
            ImageAcquisitionRecipes.Add(recipe);
            RaisePropertyChanged("ImageAcquisitionRecipes");
        }

        /// <summary>
        /// Position must be between 0 and Count. Unlike the Add and Remove helpers, this one raises
        /// no "ImageAcquisitionRecipes" notification, although the collection's own Add event still
        /// triggers renumbering.
        /// </summary>
        public void InsertImageAcquisitinRecipe(IImageAcquisitionRecipeType recipe, int position)
        {
            AddSubscription(recipe);
            ImageAcquisitionRecipes.Insert(position, recipe);
        }

        public void AddNewImageAcquisitionRecipe(){}
        private void SerializeImageAcquisitionRecipes(XmlDocument xmlDoc, XmlElement element, string elementName)
        {
            // The foreach casts each recipe to the concrete ImageAcquisitionRecipe, so any other
            // implementation of the interface throws InvalidCastException.
            foreach (ImageAcquisitionRecipe item in ImageAcquisitionRecipes)
            {
                XmlElement itemElement = xmlDoc.CreateElement(elementName);
                Serialize(xmlDoc, itemElement, item);
                element.AppendChild(itemElement);
            }
        }
    }
}

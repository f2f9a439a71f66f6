/*
 * Holds the list of image destinations in the job document. Whenever that list changes, it
 * recalculates which destinations may have their imagedestination parameter edited and renumbers
 * their Key values. IfInternalRAMBufferPresent reports whether any destination has
 * imagedestination set to 1.
 */
using System.Linq;
using System.Xml.Schema;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects {
    public class ImagesDispatcher: DomainObjectBase, IImagesDispatcherType, ITreeItem {
      
        public ImagesDispatcher(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema) {
                // Subscribed in the constructor so the first add or remove already triggers the
                // visibility and numbering pass.
                ImagesDestination.CollectionChanged += ImagesDestinationOnCollectionChanged;
        }

        public string ItemName { get { return TranslationId; } }

        /// <summary>
        /// Gets or sets the ImagesDestination.
        /// </summary>
        /// <value>
        /// The ImagesDestination.
        /// </value>
        public ISerializableObservableCollection< IImagesDestinationType> ImagesDestination {
            get { return  (SerializableObservableCollection<IImagesDestinationType>)_params["imagesdestination"]; }
        }

        private void ImagesDestinationOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs) {
            var destinationInMemory = false;
            foreach (var dest in ImagesDestination) {
                // Every destination with value 1 gets the parameter Enabled and the rest Disabled,
                // and with no such destination all are Enabled; unlike ImagesDestination's own
                // check, several destinations with value 1 would all stay Enabled.
                if (((dest as DomainObjectBase)["imagedestination"] as IParam<int>).Value == 1) {
                    destinationInMemory = true;
                    ((dest as DomainObjectBase)["imagedestination"] as Param).HardcodedVisibilityState = VisibilityState.Enabled;
                } else {
                    ((dest as DomainObjectBase)["imagedestination"] as Param).HardcodedVisibilityState = VisibilityState.Disabled;
                }
            }
            if (!destinationInMemory) {
                foreach (var dest in ImagesDestination) {
                    ((dest as DomainObjectBase)["imagedestination"] as Param).HardcodedVisibilityState = VisibilityState.Enabled;
                }
            }
            {
                var index = 0;
                // Keys run from 1 when there are several destinations and are 0 for a single one.
                // Example: three destinations get 1, 2 and 3; after two are removed, the remaining
                // one gets 0.
                if (ImagesDestination.Count > 1) {
                    foreach (var imagesDestination in ImagesDestination) {
                        imagesDestination.Key = ++index;
                    }
                }
                else if (ImagesDestination.Any()) {
                    ImagesDestination.First().Key = 0;
                }

            }
        }

        protected override string GetXsdTypeName() {
            return "imagesDispatcherType";
        }

        protected override string GetElementName() {
            return "imagesdispatcher";
        }

        public bool IfInternalRAMBufferPresent() {
            return ImagesDestination.Any(current => ((current as DomainObjectBase)["imagedestination"] as IParam<int>).Value == 1);
        }
    }
}

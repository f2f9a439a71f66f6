/*
 * Adjusts which task collections are shown, depending on the user class and the device model, and
 * releases task resources. SetHardcodedCollectionsDueToDeviceVisibility records the flags
 * _isM120Device and _isM210USBDevice. SetHardcodedCollectionsVisibility later reads those flags
 * for users who are not installer experts, so the model call has to come first for the flags to
 * count; nothing here clears them. Dispose drops two stored references and disposes child objects.
 */
using System;
using System.Linq;
using System.Xml.Schema;
using ApplicationDiagnostics;
using BaseInterfaces;
using BaseInterfaces.CrossConditionRules;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using DomainObjects.Helpers;

namespace DomainObjects
{
    public partial class Task : DomainObjectBase, ITaskType
    {
        public void SetHardcodedCollectionsVisibility(UserClassTypesEnum userClass)
        {
            // Installer experts only get empty collections hidden; the device flags are not
            // consulted in this branch.
            if (userClass == UserClassTypesEnum.InstallerExpert)
            {
                // Fieldbus hardcoded to hide if it is empty  
                if (!Fieldbuses.AllFieldbuses.Any())
                {
                    Fieldbuses.SetVisibilityState(VisibilityState.Not_visible);
                }

                if (ProtocolIndexChannels != null && !ProtocolIndexChannels.Any())
                {
                    //Hardcoded visibility hide
                    (ProtocolIndexChannels as SerializableObservableCollection<IProtocolIndexType>).HardcodedVisibilityState = VisibilityState.Not_visible;
                }
            }
            else
            {
                // Other user classes get the collections re-enabled, except Fieldbuses on an M210
                // model and protocol index channels on an M120 model, which stay as the model call
                // left them.
                if (!_isM210USBDevice)
                {
                    Fieldbuses.SetVisibilityState(VisibilityState.Enabled);
                }

                if (ProtocolIndexChannels != null && !_isM120Device)
                {
                    //Hardcoded visibility not defined
                    (ProtocolIndexChannels as SerializableObservableCollection<IProtocolIndexType>).HardcodedVisibilityState = VisibilityState.Enabled;
                }
            }
        }

        public void SetHardcodedCollectionsDueToDeviceVisibility(string modelName)
        {
            // Equals throws NullReferenceException if modelName is null; a model matching neither
            // name changes nothing.
            if (modelName.Equals(HARDCODED_COLLECTIONS_VISIBILITY_FAMILY_NAME_M120))
            {
                _isM120Device = true;
                //Hardcoded visibility hide
                (ProtocolIndexChannels as SerializableObservableCollection<IProtocolIndexType>).HardcodedVisibilityState = VisibilityState.Not_visible;
            }
            else if (modelName.Equals(HARDCODED_COLLECTIONS_VISIBILITY_FAMILY_NAME_M210))
            {
                _isM210USBDevice = true;
                Fieldbuses.SetVisibilityState(VisibilityState.Not_visible);
                if (ChannelsPassthrough != null)
                {
                    //Hardcoded visibility hide
                    (ChannelsPassthrough as SerializableObservableCollection<IChannelsPassThroughType>).HardcodedVisibilityState = VisibilityState.Not_visible;
                }
                //Hardcoded visibility hide
                (Outputs as SerializableObservableCollection<ILocalOutputType>).HardcodedVisibilityState = VisibilityState.Not_visible;
                (Inputs as SerializableObservableCollection<IInputType>).HardcodedVisibilityState = VisibilityState.Not_visible;
            }                     
        }

        #region Helpers
        internal void RefreshHardwareDependentElements(IDomainObjectBase item)
        {
            HardwareDependentElementsManager.RefreshHardwareDependentElements(this, item);
        }
        #endregion

        #region Parse/Serialize
        protected override string GetXsdTypeName()
        {
            return "taskType";
        }

        protected override string GetElementName()
        {
            // Yields "task" from the class name.
            return typeof(Task).Name.ToLower();
        }
        #endregion

        /// <summary>
        /// Corrects the parsed IptRoi before rebuilding the tree hierarchy; both calls need Att to
        /// be the concrete plugin Att type, or the cast yields null and the call throws.
        /// </summary>
        public void ManageReferencedItems()
        {
            (Att as DomainObjects.PluginObjects.Att).CorrectParsedIptRoi();
            (Att as DomainObjects.PluginObjects.Att).AbstractTaskTree.ManageTreeItemsHierarchy();
        }

        #region IDisposable

        public void Dispose()
        {
            _mainChannelChanged = null;
            _taskItemsWereTransformed = null;
            // Only cropping regions that are ICroppingRegionType are disposed, while result
            // analyses and processing tools are cast directly, so each of those must implement
            // IDisposable.
            foreach (IImageAcquisitionRecipeType acquisitionRecipe in this.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes)
                if (acquisitionRecipe.CroppingRegion is ICroppingRegionType)
                    ((IDisposable)acquisitionRecipe.CroppingRegion).Dispose();

            foreach (IResultAnalysisType item in this.ResultAnalysis)
                ((IDisposable)item).Dispose();

            foreach (IImageProcessingToolType procTool in this.Att.ImageProcessingTools)
                ((IDisposable)procTool).Dispose();
        }

        #endregion
    }
}

/*
 * Adds and removes hardware-dependent elements on a task. The branch is chosen by whether the
 * element type implements the serial-channel, input or output interface, and then by substrings of
 * its physical ID. Each branch keeps the target collection's MaxOccurs in step with its count.
 * Every successful branch finishes by calling RefreshHardwareDependentElements. That call clears
 * the task's identifier list and rebuilds it by walking the task's XML tree recursively, so the
 * list always reflects what the XML now contains.
 */
using System;
using System.Linq;
using System.Xml;
using BaseInterfaces;
using Common.Helpers;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;

namespace DomainObjects.Helpers
{
    internal static class HardwareDependentElementsManager
    {
        /// <summary>
        /// Returns false, leaving the task untouched, when the type implements none of the three
        /// interfaces. Serial channels are tested first, then inputs, then outputs, so a type
        /// implementing more than one goes to the first match.
        /// </summary>
        internal static bool AddHardwareDependentElement(Task task, IHardwareDependentElementIdentifier element)
        {
            if (element.ElementType.GetInterfaces().Contains(typeof(ISerialChannelType)))
            {
                // MaxOccurs is raised before Add only when the collection is already full, so the
                // count never exceeds the bound. For example, count 2 and max 2 becomes max 3, and
                // after the add the count is 3.
                if (task.Channels.SerialChannels.Count ==
                    (task.Channels.SerialChannels as SerializableObservableCollection<ISerialChannelType>).MaxOccurs)
                {
                    (task.Channels.SerialChannels as SerializableObservableCollection<ISerialChannelType>).MaxOccurs++;
                }
                // The element is created through the owning document, and the identifier's
                // physical ID is then copied onto it.
                var newElement = (task.OwnerDocument as IExtendedXmlDocument).CreateElement("serialchannel", typeof(ISerialChannelType));

                (newElement as IHardwareDependentElement).PhysicalId = element.PhysicalID;

                task.Channels.SerialChannels.Add(newElement as ISerialChannelType);

                RefreshHardwareDependentElements(task);

                return true;
            }

            if (element.ElementType.GetInterfaces().Contains(typeof(IInputType)))
            {
                // Physical IDs containing "Button" become a single "buttoninstance" element, and
                // no MaxOccurs check is made for them. Every other input goes into the Inputs
                // collection.
                if (element.PhysicalID.Contains("Button"))
                {
                    var newElement = (task.OwnerDocument as IExtendedXmlDocument).CreateElement("buttoninstance", typeof(IInputType));

                    (newElement as IHardwareDependentElement).PhysicalId = element.PhysicalID;

                    // The button is both stored under the "buttoninstance" key and appended as an
                    // XML child, which puts it where the refresh walk will find it.
                    task["buttoninstance"] = newElement;
                    task.AppendChild(newElement);
                }
                else
                {
                    if (task.Inputs.Count == (task.Inputs as SerializableObservableCollection<IInputType>).MaxOccurs)
                    {
                        (task.Inputs as SerializableObservableCollection<IInputType>).MaxOccurs++;
                    }
                    var newElement = (task.OwnerDocument as IExtendedXmlDocument).CreateElement("inputinstance", typeof(IInputType));

                    (newElement as IHardwareDependentElement).PhysicalId = element.PhysicalID;

                    task.Inputs.Add(newElement as IInputType);
                }

                RefreshHardwareDependentElements(task);

                return true;
            }

            if (element.ElementType.GetInterfaces().Contains(typeof(IOutputType)))
            {
                // Physical IDs containing "Led" go into the Leds collection, and all other outputs
                // go into Outputs.
                if (element.PhysicalID.Contains("Led"))
                {
                    if (task.Leds.Count == (task.Leds as SerializableObservableCollection<IOutputType>).MaxOccurs)
                    {
                        (task.Leds as SerializableObservableCollection<IOutputType>).MaxOccurs++;
                    }
                    var newElement = (task.OwnerDocument as IExtendedXmlDocument).CreateElement("ledinstance", typeof(IOutputType));

                    (newElement as IHardwareDependentElement).PhysicalId = element.PhysicalID;

                    task.Leds.Add(newElement as IOutputType);
                }
                else
                {
                    // The runtime type of the Outputs collection decides which interface the new
                    // element is created with. An enhanced-output collection gives
                    // ILocalEnhancedOutputType, and anything else gives ILocalOutputType.
                    var outputInterfaceType = task.Outputs is SerializableObservableCollection<ILocalEnhancedOutputType>
                                                  ? typeof(ILocalEnhancedOutputType)
                                                  : typeof(ILocalOutputType);

                    // MaxOccurs is read through the non-generic interface, but raising it needs a
                    // cast to the matching generic collection type chosen above.
                    if (task.Outputs.Count ==
                        (task.Outputs as ISerializableObservableCollection).MaxOccurs)
                    {
                        if (outputInterfaceType == typeof(ILocalOutputType))
                        {
                            (task.Outputs as SerializableObservableCollection<ILocalOutputType>).MaxOccurs++;
                        }
                        else if (outputInterfaceType == typeof(ILocalEnhancedOutputType))
                        {
                            (task.Outputs as SerializableObservableCollection<ILocalEnhancedOutputType>).MaxOccurs++;
                        }
                    }
                    var newElement = (task.OwnerDocument as IExtendedXmlDocument).CreateElement("outputinstance", outputInterfaceType);

                    (newElement as IHardwareDependentElement).PhysicalId = element.PhysicalID;

                    task.Outputs.Add(newElement);
                }
                RefreshHardwareDependentElements(task);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Item defaults to the task itself. The whole identifier list is cleared even when a
        /// sub-element is passed, so only that sub-element's subtree is re-added.
        /// </summary>
        internal static void RefreshHardwareDependentElements(Task task, IDomainObjectBase item = null)
        {
            if (item == null)
            {
                item = task;
            }

            task.HardwareDependentElementsIdentifiers.Clear();

            foreach (var child in (item as XmlElement).ChildNodes)
            {
                AddIfDependent(child, task);
            }
        }

        /// <summary>
        /// Walks depth-first through every XML descendant and records the physical ID and runtime
        /// type of each hardware-dependent node. A fieldbus node stops the walk for its whole
        /// subtree.
        /// </summary>
        private static void AddIfDependent(object child, Task task)
        {
            if (child is IFieldbus)
                return;

            if (child is IHardwareDependentElement)
            {
                // The walk does not stop at a recorded node: its children are still visited, so
                // nested hardware-dependent nodes are recorded as well.
                task.HardwareDependentElementsIdentifiers.Add(new HardwareDependentElementIdentifier((child as IHardwareDependentElement).PhysicalId, child.GetType()));
            }

            // Every child is an XmlNode; text or comment nodes simply have no children to walk.
            foreach (var c in (child as XmlNode).ChildNodes)
            {
                AddIfDependent(c, task);
            }
        }

        /// <summary>
        /// Mirrors the add method and uses the same interface and substring tests. It returns true
        /// for a matching type even when no element has that physical ID, in which case only the
        /// refresh runs.
        /// </summary>
        public static bool RemoveHardwareDependentElement(Task task, IHardwareDependentElementIdentifier element)
        {
            if (element.ElementType.GetInterfaces().Contains(typeof(ISerialChannelType)))
            {
                var serialChannel = task.Channels.SerialChannels.FirstOrDefault(s => s.PhysicalId == element.PhysicalID);

                if (serialChannel != null)
                {
                    task.Channels.SerialChannels.Remove(serialChannel);

                    // After removal, MaxOccurs drops by one whenever the count is below it,
                    // including when the bound already had room to spare. For example, count 3 and
                    // max 3 gives count 2 and max 2, while count 1 and max 4 gives count 0 and max
                    // 3.
                    if (task.Channels.SerialChannels.Count <
                        (task.Channels.SerialChannels as SerializableObservableCollection<ISerialChannelType>).MaxOccurs)
                    {
                        (task.Channels.SerialChannels as SerializableObservableCollection<ISerialChannelType>).MaxOccurs--;
                    }
                }
                RefreshHardwareDependentElements(task);

                return true;
            }

            if (element.ElementType.GetInterfaces().Contains(typeof(IInputType)))
            {
                if (element.PhysicalID.Contains("Button"))
                {
                    // Buttons are searched for in the task's Button collection, whereas adding a
                    // button goes through the "buttoninstance" key.
                    var inputInstance = task.Button.FirstOrDefault(s => s.PhysicalId == element.PhysicalID);

                    if (inputInstance != null)
                    {
                        task.Button.Remove(inputInstance);

                        if (task.Button.Count < (task.Button as SerializableObservableCollection<IInputType>).MaxOccurs)
                        {
                            (task.Button as SerializableObservableCollection<IInputType>).MaxOccurs--;
                        }
                    }
                }
                else
                {
                    var inputInstance = task.Inputs.FirstOrDefault(s => s.PhysicalId == element.PhysicalID);

                    if (inputInstance != null)
                    {
                        task.Inputs.Remove(inputInstance);

                        if (task.Inputs.Count < (task.Inputs as SerializableObservableCollection<IInputType>).MaxOccurs)
                        {
                            (task.Inputs as SerializableObservableCollection<IInputType>).MaxOccurs--;
                        }
                    }
                }

                RefreshHardwareDependentElements(task);

                return true;
            }

            if (element.ElementType.GetInterfaces().Contains(typeof(IOutputType)))
            {
                if (element.PhysicalID.Contains("Led"))
                {
                    var outputInstance = task.Leds.FirstOrDefault(s => s.PhysicalId == element.PhysicalID);

                    if (outputInstance != null)
                    {
                        task.Leds.Remove(outputInstance);
                        if (task.Leds.Count < (task.Leds as SerializableObservableCollection<IOutputType>).MaxOccurs)
                        {
                            (task.Leds as SerializableObservableCollection<IOutputType>).MaxOccurs--;
                        }
                    }
                }
                else
                {
                    // The outputs collection's element type varies, so its items are cast to
                    // IOutputType in order to compare physical IDs.
                    var outputInstance =
                        task.Outputs.Cast<IOutputType>().FirstOrDefault(s => s.PhysicalId == element.PhysicalID);

                    if (outputInstance != null)
                    {
                        task.Outputs.Remove(outputInstance);

                        // At most one of these casts succeeds. If neither does, the element is
                        // still removed but MaxOccurs stays unchanged.
                        var localOutputs = task.Outputs as SerializableObservableCollection<ILocalOutputType>;
                        var enhancedOutputs = task.Outputs as SerializableObservableCollection<ILocalEnhancedOutputType>;

                        if (localOutputs != null)
                        {
                            if (task.Outputs.Count < localOutputs.MaxOccurs)
                            {
                                localOutputs.MaxOccurs--;
                            }
                        }
                        else if (enhancedOutputs != null)
                        {
                            if (task.Outputs.Count < enhancedOutputs.MaxOccurs)
                            {
                                enhancedOutputs.MaxOccurs--;
                            }
                        }
                    }
                }
                RefreshHardwareDependentElements(task);
                return true;
            }
            return false;
        }
    }
}

/*
 * Turns an XML stream of getting-started tasks into TaskItem objects. GetTaskItems rewinds the
 * stream and loads it into the shared _xmlDoc field. Only when the load succeeds does Parse walk
 * the document and call CreateTaskItem for each task element. Commands are created by reflection
 * from type names in the XML. A stream that fails to load yields an empty collection instead of an
 * exception.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;

namespace UIController.ViewModels.DeviceJobSelection
{
    public class TaskItemsParser
    {
        private const string XMLELEMENT_TESTDEVICETYPE = "testDevice";
        private const string XMLELEMENT_TASKS = "gettingstartedtasks";

        private const string COMMAND = "command";
        private const string COMMAND_PARAMETER = "commandParameter";
        private const string TRANSLATION_ID = "translationId";

        /// <summary>
        /// Set by CreateXmlDocument and read by Parse, so Parse runs only after a successful load.
        /// </summary>
        private XmlDocument _xmlDoc;

        public ObservableCollection<TaskItem> GetTaskItems(Stream xmlStream, IIVSDevice currentDevice)
        {
            // The stream is rewound first, so it must be seekable, and a stream the caller has
            // already read is parsed from the start.
            xmlStream.Position = 0;
            if (CreateXmlDocument(xmlStream))
            {
                return Parse(currentDevice);
            }
            return new ObservableCollection<TaskItem>();
        }

        private bool CreateXmlDocument(Stream stream)
        {
            _xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities named in the XML are not fetched.
            _xmlDoc.XmlResolver = null;

            try
            {
                _xmlDoc.Load(stream);
            }
            catch (Exception)
            {
                // Any load failure, such as malformed XML, becomes false instead of propagating.
                return false;
            }
            return true;
        }

        private ObservableCollection<TaskItem> Parse(IIVSDevice currentDevice)
        {
            ObservableCollection<TaskItem> result = new ObservableCollection<TaskItem>();
            if (_xmlDoc.DocumentElement != null)
            {
                // The testDevice wrapper is optional; without it, the tasks element is looked up
                // directly under the root.
                XmlNode deviceTypeNode = _xmlDoc.DocumentElement.SelectSingleNode(XMLELEMENT_TESTDEVICETYPE) ?? _xmlDoc.DocumentElement;
                XmlNode tasksNode = deviceTypeNode.SelectSingleNode(XMLELEMENT_TASKS);
                foreach (XmlNode node in tasksNode.ChildNodes)
                {
                    if (node.NodeType != XmlNodeType.Comment)
                    {
                        TaskItem taskItem = CreateTaskItem(node, currentDevice);
                        if (taskItem != null)
                        {
                            result.Add(taskItem);
                        }
                    }
                }
            }
            return result;
        }

        private TaskItem CreateTaskItem(XmlNode node, IIVSDevice currentDevice)
        {
            TaskItem taskItem = new TaskItem();

            if (node.Attributes[TRANSLATION_ID] != null)
            {
                taskItem.TranslationId = node.Attributes[TRANSLATION_ID].Value;
            }

            if (node.Attributes[COMMAND] != null)
            {
                // An unresolvable type name drops the whole task, but a node with no command
                // attribute still yields an item with no command.
                Type type = Type.GetType(node.Attributes[COMMAND].Value);
                if (type != null)
                {
                    // Only the first constructor reflection reports is examined; if it takes any
                    // parameters, the device is passed as the single argument.
                    bool hasCommandParameters = type.GetConstructors().First().GetParameters().Any();
                    if (hasCommandParameters)
                    {
                        taskItem.TaskCommand = (System.Windows.Input.ICommand) Activator.CreateInstance(type, currentDevice);
                    }
                    else
                    {
                        taskItem.TaskCommand = (System.Windows.Input.ICommand) Activator.CreateInstance(type);
                    }
                }
                else
                {
                    return null;
                }
            }

            // An empty commandParameter is treated like a missing one and leaves CommandParameter
            // unset.
            if (node.Attributes[COMMAND_PARAMETER] != null && node.Attributes[COMMAND_PARAMETER].Value != string.Empty)
            {
                taskItem.CommandParameter = node.Attributes[COMMAND_PARAMETER].Value;
            }
            return taskItem;
        }
    }
}

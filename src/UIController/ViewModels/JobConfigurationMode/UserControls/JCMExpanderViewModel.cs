/*
 * Builds a three-step job configuration navigator from the steps XML held by the
 * JobConfigurationStepsManager singleton, and keeps step and sub-item selection consistent. The
 * constructor subscribes to the manager and, if a document is already present, parses it at once.
 * The maximum tool count comes from solverel:maxNumberOfTools, and three sub-item lists come from
 * the first three children of solverel:stepList. Each sub-item gets a command and a tag holding a
 * content control created by reflection from its jobContent type name. Running a sub-item calls
 * back into StepSubItemExecution, which selects that sub-item and its step, clears the rest
 * through the mutually exclusive step setters, and raises StepButtonSelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;

using ApplicationDiagnostics;
using System.Xml;
using UIController.Base;
using Utilities;
using Common;
using System.Xml.Schema;
using UIController.JobConfigurationStepsManager;
namespace UIController.ViewModels.JobConfigurationMode.UserControls
{
    /// <summary>
    /// This class contains the ViewModel for the JobConfigurationMode.
    /// </summary>
    public class JcmExpanderViewModel : ViewModelBase, IDisposable
    {
        #region Delegates
        /// <summary>
        /// Callback signature through which a StepSubItemModel reports that it ran;
        /// CreateStepSubItemFromXMLNode binds it to StepSubItemExecution, which receives the item's
        /// tag, its header text and its stepId.
        /// </summary>
        public delegate void StepSubItemExecutionDelegate(object stepSubItemTag, string stepSubItemName, int stepSubItemNumber);
        #endregion

        #region Constants

        /// <summary>
        /// Used as TabItemName in every sub-item's tag, so all sub-items name the same tab control
        /// and only the qualified content name differs per item.
        /// </summary>
        private const string JOB_TAB_ITEM_CONTENT_CONTROL_NAME = "JobUserControl";

        // xml user control config
        private const string TOOL_NAME = "toolName";
        /// <summary>
        /// Read with toolName from each tool child node; toolName becomes the key and displayName
        /// the value in the dictionary passed to the content control's constructor.
        /// </summary>
        private const string TOOL_DISPLAY_NAME = "displayName";

        //Subitems
        private const string XMLELEMENT_TESTDEVICETYPE = "testDevice";
        private const string XMLATTRIB_STEPS = "solverel:step";
        private const string XMLATTRIB_STEP1 = "step1";
        private const string XMLATTRIB_STEP2 = "step2";
        private const string XMLATTRIB_STEP3 = "step3";
        private const string XMLATTRIB_AVAILABLEBUTTONS = "solverel:stepButton"; 
        /// <summary>
        /// stepHeader becomes both the model's Content and the tag's ButtonName;
        /// StepSubItemExecution matches sub-items by this text, not by id.
        /// </summary>
        private const string XMLATTRIB_HEADER = "stepHeader";
        private const string XMLATTRIB_HELP = "help";
        private const string XMLATTRIB_ISENABLED = "isEnabled";
        private const string XMLATTRIB_ISENABLEDFORSLAVES = "isEnabledForSlaves";
        /// <summary>
        /// stepId is parsed as an int and becomes both the model Id and the tag's ButtonNumber,
        /// which ResumeLastStep later maps back onto one of the three lists.
        /// </summary>
        private const string XMLATTRIB_BUTTON_NUMBER = "stepId";
        private const string XMLATTRIB_ICON = "icon";
        private const string XMLATTRIB_COMMAND = "command";
        private const string XMLATTRIB_TYPE = "type";
        private const string XMLATTRIB_ISDEFAULT = "isDefault";
        /// <summary>
        /// Its value is resolved as a type name with Type.GetType and is also stored as the tag's
        /// ContentControlQualifiedName.
        /// </summary>
        private const string JOB_CONTENT_ATTRIBUTE = "jobContent";

        // propertyName
        private const string FirstStepIsSelectedPropertyName = "FirstStepIsSelected";
        private const string SecondStepIsSelectedPropertyName = "SecondStepIsSelected";
        private const string ThirdStepIsSelectedPropertyName = "ThirdStepIsSelected";

        #endregion

        #region Members

        /// <summary>
        /// The setters below keep at most one of these three flags true and refuse to clear the
        /// last true one, so once a step is chosen exactly one stays selected.
        /// </summary>
        private bool _firstStepIsSelected;
        private bool _secondStepIsSelected;
        private bool _thirdStepIsSelected;

        /// <summary>
        /// Static, so it is shared by every instance and overwritten by the latest document load;
        /// -1 marks a failed load.
        /// </summary>
        private static int _maxNumberOfTools;
        private ObservableCollection<StepSubItemModel> _firstStepSubItems;
        private ObservableCollection<StepSubItemModel> _secondStepSubItems;
        private ObservableCollection<StepSubItemModel> _thirdStepSubItems;
        /// <summary>
        /// Raised at the end of StepSubItemExecution, with this view model as the sender.
        /// </summary>
        public event StepSubItemSelectionChangedEventHandler StepButtonSelectionChanged;        

        #endregion

        /// <summary>
        /// The manager singleton keeps this instance referenced through the handler until Dispose
        /// removes it; a document that is already loaded is parsed synchronously here, and load
        /// failures are logged rather than thrown.
        /// </summary>
        public JcmExpanderViewModel()
        {
            JobConfigurationStepsManager.JobConfigurationStepsManager.Current.StepsXmlDocumentChanged += Current_StepsXmlDocumentChanged;

                if (JobConfigurationStepsManager.JobConfigurationStepsManager.Current.StepsXmlDocument != null)
                {
                    onManagerStepsXmlDocumentChanged(JobConfigurationStepsManager.JobConfigurationStepsManager.Current.StepsXmlDocument);
                }
        }

        private void Current_StepsXmlDocumentChanged(XmlSchemaAppInfo stepsXmlDocument)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
               {
               }));

        }

        #region public property

        /// <summary>
        /// Reads 0 before any load and -1 after a failed one.
        /// </summary>
        public static int MaxNumberOfTools { get { return _maxNumberOfTools; } }
        

        /// <summary>
        /// The setter ignores the same reference, so the view is notified only when a load replaces
        /// the whole collection.
        /// </summary>
        public ObservableCollection<StepSubItemModel> FirstStepSubItems
        {
            get { return _firstStepSubItems; }
            set
            {
                if (_firstStepSubItems == value)
                {
                    return;
                }

                _firstStepSubItems = value;
                RaisePropertyChanged("FirstStepSubItems");
            }
        }

        public ObservableCollection<StepSubItemModel> SecondStepSubItems
        {
            get { return _secondStepSubItems; }
            set
            {
                if (_secondStepSubItems == value)
                {
                    return;
                }

                _secondStepSubItems = value;
                RaisePropertyChanged("SecondStepSubItems");
            }
        }

        public ObservableCollection<StepSubItemModel> ThirdStepSubItems
        {
            get { return _thirdStepSubItems; }
            set
            {
                if (_thirdStepSubItems == value)
                {
                    return;
                }

                _thirdStepSubItems = value;
                RaisePropertyChanged("ThirdStepSubItems");
            }
        }

        #endregion

        #region Step properties

        public bool FirstStepIsSelected
        {
            get
            {
                return _firstStepIsSelected;
            }
            set
            {

                if (_firstStepIsSelected == value)
                {
                    return;
                }

                // Refuses to clear the only selected step; a step is cleared only as a side effect
                // of selecting another one.
                if (!SecondStepIsSelected && !ThirdStepIsSelected && !value)
                {
                    return;
                }

                // The field is set before the other steps are cleared, because their setters check
                // FirstStepIsSelected in their own guard; while it is still false they would
                // refuse to turn off.
                _firstStepIsSelected = value;
                if (_firstStepIsSelected)
                {
                    SecondStepIsSelected = false;
                    ThirdStepIsSelected = false;

                    // With no selected sub-item, the first one is selected and run, which throws
                    // on an empty list. That run re-enters this setter, which returns early
                    // because the field is already true, so the manager hears SetSelectedSubStep
                    // before SetSelectedStep(0).
                    if (!FirstStepSubItems.Where(i => i.IsSelected).Any())
                    {
                        FirstStepSubItems[0].IsSelected = true;
                        FirstStepSubItems[0].StepSubItemExecuted();

                    }

                    // The manager receives step indices 0, 1 and 2 for the first, second and third
                    // step.
                    JobConfigurationStepsManager.JobConfigurationStepsManager.Current.SetSelectedStep(0);
                }

                RaisePropertyChanged(FirstStepIsSelectedPropertyName);
            }
        }

        public bool SecondStepIsSelected
        {
            get { return _secondStepIsSelected; }
            set
            {
               
                if (_secondStepIsSelected == value)
                {
                    return;
                }

                // Same guard as the first step: the last selected step cannot be cleared directly.
                if (!FirstStepIsSelected && !ThirdStepIsSelected && !value)
                {
                    return;
                }

                // Assigned before the other two steps are cleared, for the same reason as in
                // FirstStepIsSelected.
                _secondStepIsSelected = value;
                if (_secondStepIsSelected)
                {
                    FirstStepIsSelected = false;
                    ThirdStepIsSelected = false;

                    // Same default as the first step: the first sub-item is selected and run when
                    // none is selected yet.
                    if (!SecondStepSubItems.Where(i => i.IsSelected).Any())
                    {
                        SecondStepSubItems[0].IsSelected = true;
                        SecondStepSubItems[0].StepSubItemExecuted();
                    }

                    JobConfigurationStepsManager.JobConfigurationStepsManager.Current.SetSelectedStep(1);
                }

                RaisePropertyChanged(SecondStepIsSelectedPropertyName);
            }
        }

        public bool ThirdStepIsSelected
        {
            get { return _thirdStepIsSelected; }
            set
            {
                if (_thirdStepIsSelected == value)
                {
                    return;
                }

                if (!FirstStepIsSelected && !SecondStepIsSelected && !value)
                {
                    return;
                }

                _thirdStepIsSelected = value;

                // Unlike the other two steps, no default sub-item is selected or run here; only
                // the other steps are cleared and the manager is told.
                if (_thirdStepIsSelected)
                {
                    SecondStepIsSelected = false;
                    FirstStepIsSelected = false;

                    JobConfigurationStepsManager.JobConfigurationStepsManager.Current.SetSelectedStep(2);
                }
                RaisePropertyChanged(ThirdStepIsSelectedPropertyName);
            }
        }

        /// <summary>
        /// The stepId of the last executed sub-item; it stays 0 until one runs.
        /// </summary>
        private int StepSubItemNumber { get; set; }

        /// <summary>
        /// Re-runs a sub-item chosen from StepSubItemNumber n: below 3 it uses the first list,
        /// below 5 the second, otherwise the third, at index (n - 1) % count. For example, n = 4
        /// with two second-step items gives 3 % 2 = 1, the second item, and n = 5 with three
        /// third-step items gives 4 % 3 = 1.
        /// </summary>
        public void ResumeLastStep()
        {
            if (StepSubItemNumber < 3)
            {
                // The C# remainder keeps the sign of the dividend, so with the initial value 0 the
                // index is -1 % count = -1, which the indexer rejects; a sub-item must have run
                // first.
                var firstStepSubItemNumber = (StepSubItemNumber - 1) % FirstStepSubItems.Count();
                FirstStepSubItems[firstStepSubItemNumber].StepSubItemExecuted();
            }
            else if (StepSubItemNumber < 5)
            {
                var secondStepSubItemNumber = (StepSubItemNumber - 1) % SecondStepSubItems.Count();
                SecondStepSubItems[secondStepSubItemNumber].StepSubItemExecuted();
            }
            else
            {
                var thirdStepSubItemNumber = (StepSubItemNumber - 1) % ThirdStepSubItems.Count();
                ThirdStepSubItems[thirdStepSubItemNumber].StepSubItemExecuted();
            }
        }

        #endregion

        private void DeselectStepSubItems(ObservableCollection<StepSubItemModel> stepSubItemModels)
        {
            foreach (var stepSubItemModel in stepSubItemModels)
            {
                stepSubItemModel.IsSelected = false;
            }
        }

        /// <summary>
        /// A failed max-tools read is logged and recorded as -1 but does not stop the sub-item
        /// load.
        /// </summary>
        private void onManagerStepsXmlDocumentChanged(XmlSchemaAppInfo stepsxmldocument)
        {
            if (stepsxmldocument == null)
            {
                throw new ArgumentNullException("stepsxmldocument");
            }

            #region max number of tools

            try
            {
                LoadMaxNumberOfToolsFromXML(stepsxmldocument);
            }
            catch (Exception)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error,
                    "Cannot load max number of tools from XML. ");
                _maxNumberOfTools = -1;
            }

            #endregion

            #region Step subitems

            try
            {
                LoadStepSubItemsFromXML(stepsxmldocument);
            }
            catch (Exception)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error,
                    "Cannot load steps subitems from XML. ");
                // Returning here skips StepsSubItemsReloaded, so listeners hear only of loads
                // where all three lists were built, although lists assigned before the failure
                // stay replaced.
                return;
            }

            #endregion

            if (StepsSubItemsReloaded != null)
            {
                StepsSubItemsReloaded();
            }
        }

        private void LoadMaxNumberOfToolsFromXML(XmlSchemaAppInfo stepNode)
        {
            // FirstOrDefault yields null when the node is missing, so the dereference below throws
            // and the caller falls back to -1; non-numeric text fails the same way in
            // Convert.ToInt32.
            XmlNode maxNumberOfToolsInfoNode = stepNode.Markup.FirstOrDefault(appInfoNode => appInfoNode.Name == "solverel:maxNumberOfTools");

            _maxNumberOfTools = Convert.ToInt32(maxNumberOfToolsInfoNode.Attributes["value"].Value);


        }


        public event Action StepsSubItemsReloaded;

        private void LoadStepSubItemsFromXML(XmlSchemaAppInfo stepNode)
        {
            // The three steps are read by position from the children of solverel:stepList. An XML
            // comment placed among them shifts the order.
            var stepListInfoNode = stepNode.Markup.FirstOrDefault(appInfoNode => appInfoNode.Name == "solverel:stepList");
            // A missing stepList throws here. With fewer than three children, the XmlNodeList
            // indexer returns null and the overload below throws; in both cases
            // onManagerStepsXmlDocumentChanged catches the exception.
            var childNodes = stepListInfoNode.ChildNodes;

            // Each assignment goes through its property setter and notifies the view before the
            // next list is parsed.
            FirstStepSubItems = LoadStepSubItemsFromXML(childNodes[0]);
            SecondStepSubItems = LoadStepSubItemsFromXML(childNodes[1]);
            ThirdStepSubItems = LoadStepSubItemsFromXML(childNodes[2]);

            foreach (var ssi in FirstStepSubItems)
            {
                if (ssi.IsSelected)
                {
                    FirstStepIsSelected = true;
                }
            }

            foreach (var ssi in SecondStepSubItems)
            {
                if (ssi.IsSelected)
                {
                    SecondStepIsSelected = true;
                }
            }

            foreach (var ssi in ThirdStepSubItems)
            {
                if (ssi.IsSelected)
                {
                    ssi.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Builds one step's list in document order from every non-comment child; an exception from
        /// any child propagates, and this step's list is then never assigned.
        /// </summary>
        private ObservableCollection<StepSubItemModel> LoadStepSubItemsFromXML(XmlNode stepNode)
        {
            if (stepNode == null)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error,
                    "Cannot load step subitems. Step node == null. ");
                throw new ApplicationException(ErrorMessages.UnableToLoadXmlFileWithJobConfigurationStepsInformation);
            }

            var subItems = new ObservableCollection<StepSubItemModel>();

            var childNodes = stepNode.ChildNodes.Cast<XmlNode>();
            foreach (var subItem in from XmlNode topLevelNode in childNodes where topLevelNode.NodeType != XmlNodeType.Comment
                                    select CreateStepSubItemFromXMLNode(topLevelNode))
            {
                subItems.Add(subItem);
            }

            return subItems;
        }

        /// <summary>
        /// Only the four attributes below are optional on the model.
        /// CreateStepSubItemSelectionChangedEventArgs reads jobContent, stepHeader and stepId
        /// without null checks, so a node lacking any of them throws while its tag is built.
        /// </summary>
        private StepSubItemModel CreateStepSubItemFromXMLNode(XmlNode xmlNode)
        {
            var stepSubItem = new StepSubItemModel(new StepSubItemExecutionDelegate(StepSubItemExecution));

            var action = new Action(stepSubItem.StepSubItemExecuted);
            // The command runs the item's own StepSubItemExecuted, and CanExecute always returns
            // true, so the command itself never disables the button.
            var command = new RelayCommand(action, CanExecute);

           
            if (xmlNode.Attributes[XMLATTRIB_BUTTON_NUMBER] != null)
            {
                // Int32.Parse throws FormatException on non-numeric text, which aborts the whole
                // sub-item load.
                stepSubItem.Id = Int32.Parse(xmlNode.Attributes[XMLATTRIB_BUTTON_NUMBER].Value);
            }

            if (xmlNode.Attributes[XMLATTRIB_HEADER] != null)
            {
                stepSubItem.Content = xmlNode.Attributes[XMLATTRIB_HEADER].Value;
            }

            if (xmlNode.Attributes[XMLATTRIB_HELP] != null)
            {
                stepSubItem.Help = xmlNode.Attributes[XMLATTRIB_HELP].Value;
            }

            if (xmlNode.Attributes[XMLATTRIB_ISENABLED] != null)
            {
                string enabled = xmlNode.Attributes[XMLATTRIB_ISENABLED].Value;
                // Convert.ToBoolean accepts true or false in any letter case and throws on other
                // text; without the attribute, IsEnabled stays false.
                stepSubItem.IsEnabled = Convert.ToBoolean(enabled);
            }

            stepSubItem.Command = command;

            stepSubItem.Tag = CreateStepSubItemSelectionChangedEventArgs(xmlNode);

            return stepSubItem;
        }

        private static bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Packs what a selection needs into the tag: the fixed JobUserControl tab name, the
        /// jobContent value, stepHeader as ButtonName, the parsed stepId and the optional help
        /// value. Content is a control instance built once here and reused on every later
        /// selection.
        /// </summary>
        private StepSubItemSelectionChangedEventArgs CreateStepSubItemSelectionChangedEventArgs(XmlNode xmlNode)
        {
            var toolNodes = xmlNode.ChildNodes.Cast<XmlNode>().Where(currentXmlNode => currentXmlNode.NodeType != XmlNodeType.Comment);

            // ToDictionary throws ArgumentException when two tools share a toolName, and a tool
            // lacking toolName or displayName throws on the null attribute.
            var tools = toolNodes.ToDictionary(toolNode => toolNode.Attributes[TOOL_NAME].Value, toolNode => toolNode.Attributes[TOOL_DISPLAY_NAME].Value);
            var stepHelpFileNameAttribute = xmlNode.Attributes["help"];
            string stepHelpFileName = stepHelpFileNameAttribute != null ? stepHelpFileNameAttribute.Value : null;  

            return new StepSubItemSelectionChangedEventArgs(JOB_TAB_ITEM_CONTENT_CONTROL_NAME,xmlNode.Attributes[JOB_CONTENT_ATTRIBUTE].Value,
                xmlNode.Attributes[XMLATTRIB_HEADER].Value, Int32.Parse(xmlNode.Attributes[XMLATTRIB_BUTTON_NUMBER].Value), stepHelpFileName, GetJobContentInstance(xmlNode.Attributes[JOB_CONTENT_ATTRIBUTE].Value, tools));
        }

        private FrameworkElement GetJobContentInstance(string contentControlName, Dictionary<string, string> tools)
        {
            return GetJobContent(contentControlName, tools);
        }

        /// <summary>
        /// Type.GetType returns null for a name it cannot resolve, and the tag then carries no
        /// content. Otherwise the type is constructed with the tools dictionary as its only
        /// argument, so it needs a matching constructor, and the cast fails if the instance is not
        /// a FrameworkElement.
        /// </summary>
        private FrameworkElement GetJobContent(string name, Dictionary<string, string> tools)
        {
            Type t = Type.GetType(name);
            if (t == null)
            {
                return null;
            }
            return (FrameworkElement)Activator.CreateInstance(t, new object[] { tools });
        }

        /// <summary>
        /// Matches by header text across all three lists: every item whose Content equals
        /// stepSubItemName is selected, all others are cleared, and each list with a match selects
        /// its step. If two lists share a header, both items stay selected and the later list's
        /// step wins, because each step setter clears the others.
        /// </summary>
        public void StepSubItemExecution(object stepSubItemTag, string stepSubItemName, int stepSubItemNumber)
        {
            // deselect all other subitems
            string contentControlName = ((StepSubItemSelectionChangedEventArgs)stepSubItemTag).TabItemName;
            string qualifiedContentControlName = ((StepSubItemSelectionChangedEventArgs)stepSubItemTag).ContentControlQualifiedName;
            FrameworkElement content = ((StepSubItemSelectionChangedEventArgs)stepSubItemTag).Content;

            foreach (var selectedSubItem in FirstStepSubItems)
            {
                if (selectedSubItem.Content == stepSubItemName)
                {
                    selectedSubItem.IsSelected = true;
                    FirstStepIsSelected = true;
                }
                else
                {
                    selectedSubItem.IsSelected = false;
                }
            }

            foreach (var selectedSubItem in SecondStepSubItems)
            {
                if (selectedSubItem.Content == stepSubItemName)
                {
                    selectedSubItem.IsSelected = true;
                    SecondStepIsSelected = true;
                }
                else
                {
                    selectedSubItem.IsSelected = false;
                }
            }
            foreach (var selectedSubItem in ThirdStepSubItems)
            {
                if (selectedSubItem.Content == stepSubItemName)
                {
                    selectedSubItem.IsSelected = true;
                    ThirdStepIsSelected = true;
                }
                else
                {
                    selectedSubItem.IsSelected = false;
                }
            }
            
            // Remembered for ResumeLastStep.
            StepSubItemNumber = stepSubItemNumber;
            if (StepButtonSelectionChanged != null)
            {
                // A new args object is raised instead of the tag itself: ButtonName and
                // ButtonNumber come from the arguments, and the rest comes from the tag, including
                // the same Content instance.
                StepButtonSelectionChanged(this, new StepSubItemSelectionChangedEventArgs(contentControlName, qualifiedContentControlName, stepSubItemName, stepSubItemNumber, ((StepSubItemSelectionChangedEventArgs)stepSubItemTag).HelpFileName ,content));
            }
        }

        public void Dispose()
        {
            // Removes the handler so the manager singleton no longer references this view model.
            JobConfigurationStepsManager.JobConfigurationStepsManager.Current.StepsXmlDocumentChanged -= Current_StepsXmlDocumentChanged;
        }
    }

    /// <summary>
    /// Serves two roles: each StepSubItemModel stores one as its Tag, and
    /// StepButtonSelectionChanged carries one as its payload.
    /// </summary>
    public class StepSubItemSelectionChangedEventArgs : EventArgs
    {
        private string _contentControlQualifiedName;

        public string TabItemName { get; set; }

        public string ContentControlQualifiedName
        {
            get { return _contentControlQualifiedName; }
            set
            {
                _contentControlQualifiedName = value;
            }
        }

        public FrameworkElement Content { get; set; }


        public string ButtonName { get; set; }
        public int ButtonNumber { get; set; }
        public string HelpFileName { get; set; }

        public StepSubItemSelectionChangedEventArgs(string tabItemName, string contentControlQualifiedName, string buttonName, int buttonNumber, string helpFileName, FrameworkElement content = null)
        {
            TabItemName = tabItemName;
            ContentControlQualifiedName = contentControlQualifiedName;
            ButtonName = buttonName;
            ButtonNumber = buttonNumber;
            Content = content;
            HelpFileName = helpFileName;
        }
    }
}

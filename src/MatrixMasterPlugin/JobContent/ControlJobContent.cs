/*
 * Builds the control step's toolbar. It splits the tools dictionary into decoder families and adds
 * an add-button for each family that has a match, then the filter, delete and autolearn buttons. A
 * tool joins a family when its lowercased value is a substring of the lowercased family interface
 * name, so one value can fall into several families.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using MatrixMasterPlugin.Controls;
using UIController.Base;
using UIController.JobContent.ActionButtons;

namespace MatrixMasterPlugin.JobContent
{
    public class ControlJobContent : JobControl
    {
        public ControlJobContent(Dictionary<string, string> tools)
        {

            // The match runs name.Contains(value), not the reverse. A value of "decodertype" would
            // match all four decoder interfaces, while a value longer than the interface name
            // matches none.
            var tool1dDecoderTools =
                tools.Where(s => typeof(ISetupParameter1DDecoderType).Name.ToLower().Contains(s.Value.ToLower()))
                    .ToDictionary(s => s.Key, s => s.Value);

            var tool2dDecoderTools = tools.Where(s => typeof(ISetupParameter2DDecoderType).Name.ToLower().Contains(s.Value.ToLower()))
                    .ToDictionary(s => s.Key, s => s.Value);

            var toolPostalCodesDecoderTools = tools.Where(s => typeof(ISetupParameterPostalCodesDecoderType).Name.ToLower().Contains(s.Value.ToLower()))
                    .ToDictionary(s => s.Key, s => s.Value);


            // The 1D button gets its own copy of the filtered dictionary; the other buttons get
            // the filtered dictionaries themselves.
            var addTool1D = new Add1DecoderTool(new Dictionary<string, string>(tool1dDecoderTools));
            var addTool2D = new Add2DecoderTool(tool2dDecoderTools);
            var addToolPostalCodes = new AddPostalToolDecoder(toolPostalCodesDecoderTools);
            
            // The postal codes button's visibility follows the base class expert binding, on top
            // of the count check below.
            addToolPostalCodes.SetBinding(VisibilityProperty, GetExpertVisibilityBinding());


            var toolVericodeDecoderTools = tools.Where(s => typeof(ISetupParameterVericodeDecoderType).Name.ToLower().Contains(s.Value.ToLower()))
                    .ToDictionary(s => s.Key, s => s.Value);

            // Stays null when no Vericode tools match, and the Count check before adding keeps
            // null out of ActionButtons.
            AddVericodeToolDecoder addToolVericode = null;
            if (toolVericodeDecoderTools.Count > 0)
            {
                addToolVericode = new AddVericodeToolDecoder(toolVericodeDecoderTools);
                addToolVericode.SetBinding(VisibilityProperty, GetExpertVisibilityBinding());
            }

            var addFilter = new AddFilterActionButton();
            var deleteTool = new DeleteToolActionButton();

            // The 1D add button is present even when no 1D tools matched.
            ActionButtons = new ObservableCollection<IActionButton>
            {
                addTool1D
            };
            if (tool2dDecoderTools.Count > 0)
            {
                ActionButtons.Add(addTool2D);
            }
            if (toolPostalCodesDecoderTools.Count > 0)
            {
                ActionButtons.Add(addToolPostalCodes);
            }
            if(toolVericodeDecoderTools.Count > 0)
            {
                ActionButtons.Add(addToolVericode);
            }
            ActionButtons.Add(addFilter);
            ActionButtons.Add(deleteTool);
            // The autolearn button is told whether any 2D decoder tool matched.
            ActionButtons.Add(new CodeAutolearnActionButton(tool2dDecoderTools.Count != 0));
        }
    }
}

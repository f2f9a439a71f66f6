/*
 * Gives the image-parameters step an add-IAR button and a delete-IAR button. Both are bound to the
 * base class expert visibility binding, so their visibility follows that binding rather than which
 * tools exist.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MatrixMasterPlugin.Controls;
using UIController.JobContent.ActionButtons;

namespace MatrixMasterPlugin.JobContent
{
    public class ImageParametersJobContent : JobControl
    {
        public ImageParametersJobContent(Dictionary<string, string> tools)
        {
            var addIarActionButton = new AddIarActionButton();
            addIarActionButton.SetBinding(VisibilityProperty, GetExpertVisibilityBinding());

            var deleteIarActionButton = new DeleteIarActionButton();
            deleteIarActionButton.SetBinding(VisibilityProperty, GetExpertVisibilityBinding());

            ActionButtons = new ObservableCollection<Common.Interfaces.IActionButton> { addIarActionButton, deleteIarActionButton };
        }
    }
}

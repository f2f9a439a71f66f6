/*
 * Gives the result-analysis step a fixed set of four buttons, in this order: add collection, add
 * parcel, add presentation and add match code, whatever tools dictionary is passed in.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MatrixMasterPlugin.Controls;
using UIController.JobContent.ActionButtons;

namespace MatrixMasterPlugin.JobContent
{
    public class ResultAnalysisJobContent : JobControl
    {
        public ResultAnalysisJobContent(Dictionary<string, string> tools)
        {
            var addCollection = new AddCollectionActionButton();
            var addParcel = new AddParcelActionButton();
            var addPresentation = new AddPresentationActionButton();
            var addMadchCode = new AddMatchCodeActionButton();

            ActionButtons = new ObservableCollection<Common.Interfaces.IActionButton>
            {
                addCollection,
                addParcel,
                addPresentation,
                addMadchCode
            };
        }
    }
}

using Microsoft.CSharp;
using System.Windows;
using System.Windows.Controls;

namespace VisionControlLibrary.Controls.ToolsContainer
{
    #region VisionToolRoiTemplateSelector

    /// <summary>
    ///     DataTemplate selector that returns SearchRoiDataTemplate for vision tools
    ///     and TemplateRoiDataTemplate for any other item.
    ///     
    ///     <code>
    ///     <Datatemplate
    ///             x:Key="ROITemplate_HardCoded"
    ///                 xmlns:cb="clr-namespace:VisionControlLibrary.Controls.ToolsContainer;assembly=VisionControlLibrary">
    ///         <ItemsControl
    ///                 ItemsSource="{Binding Path=Tools}">
    ///             <ItemsControl.ItemTemplateSelector>
    ///                 <cb:VisionToolRoiTemplateSelector
    ///                 SearchRoiDataTemplate="{StaticResource ROITemplateForSearch}"
    ///                 TemplateRoiDataTemplate="{StaticResource ROITemplateForInspection}"/>
    ///             </ItemsControl.ItemTemplateSelector>
    ///         </ItemsControl>
    ///     </Datatemplate>
    ///     </code>    
    ///     
    /// </summary>
    public class VisionToolRoiTemplateSelector : DataTemplateSelector
    {
        #region Properties

        /// <summary>
        /// If either template is left unset, matching items get a null template and WPF falls back
        /// to its default display.
        /// </summary>
        public DataTemplate SearchRoiDataTemplate { get; set; }
        public DataTemplate TemplateRoiDataTemplate { get; set; }

        #endregion

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Any item that implements IVisionTool gets the search template, so the check is on
            // the interface and not on a concrete tool class.
            if (item is Common.Interfaces.Controls.IVisionTool)
                return SearchRoiDataTemplate;
            // Every other item falls through here, including null, so it gets the inspection
            // template too.
            return TemplateRoiDataTemplate;
        }
    }

    #endregion
}

namespace DrabeVan.Controls.OperatingModeControl.Helpers
{
    using System.Windows;

    using IVS_UI.Controls.OperatingModeControl.Helpers;

    /// <summary>
    /// Canvas box of an attribute group (IAttGroupsType); it connects like any designer item.
    /// </summary>
    public class AttGroupItem : DesignerItem
    {
        static AttGroupItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AttGroupItem), new FrameworkPropertyMetadata(typeof(AttGroupItem)));
        }
    }
}

namespace IVS_UI.Controls.OperatingModeControl.Helpers
{
	/// <summary>
	/// An element of a canvas that takes part in its selection.
	/// </summary>
	public interface ISelectable
	{
		bool IsSelected { get; set; }
	}
}

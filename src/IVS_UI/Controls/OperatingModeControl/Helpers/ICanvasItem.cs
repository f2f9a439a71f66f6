namespace IVS_UI.Controls.OperatingModeControl.Helpers
{
	/// <summary>
	/// A box placed on a canvas for one object of the job model, its DataContext.
	/// </summary>
	public interface ICanvasItem
	{
		object DataContext { get; }
	}
}

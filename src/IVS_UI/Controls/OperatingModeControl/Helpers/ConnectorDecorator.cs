namespace IVS_UI.Controls.OperatingModeControl.Helpers
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// Holds the two connectors of a canvas item, centred on its left and right edges.
	/// </summary>
	public class ConnectorDecorator : Grid
	{
		public ConnectorDecorator()
		{
			LeftConnector = new Connector { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center };
			RightConnector = new Connector { HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Center };
			Children.Add(LeftConnector);
			Children.Add(RightConnector);
		}

		public Connector LeftConnector { get; private set; }

		public Connector RightConnector { get; private set; }
	}
}

namespace UIController.Helpers
{
public class Constants
{

	/// <summary>
	/// Максимальное значение любого зума
	/// </summary>
	public const double ZoomMaxValue = 1.6;
	/// <summary>
	/// Минимальное значение любого зума
	/// </summary>
	public const double ZoomMinValue = 0.4;
	/// <summary>
	/// Значение каждого шага увеличения и уменьшения зума
	/// </summary>
	public const double ZoomOffsetValue = 0.2;
    /// <summary>
    /// Значение, к которому возвращается любой зум
    /// </summary>
    public const double ZoomAbsoluteValue = 1.0;
	
}
}

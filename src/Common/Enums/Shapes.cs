namespace Common.Enums
{
	/// <summary>
	/// Элементы для инспекций
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[System.SerializableAttribute()]
	public enum Shapes
	{
		/// <summary>
		/// Прямоугольник
		/// </summary>
		Rectangle,
		/// <summary>
		/// Эллипс
		/// </summary>
		Ellipse,
		/// <summary>
		/// Круг
		/// </summary>
		Circle,
		/// <summary>
		/// Пирог
		/// </summary>
		Pie,
		/// <summary>
		/// Полигон
		/// </summary>
		Polygon,
		/// <summary>
		/// Сетка
		/// </summary>
		Grid
	}
}

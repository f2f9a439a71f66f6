namespace System.Windows.Controls
{
    /// <summary>
    /// Marks an element that the user can drag to another position on its canvas.
    /// </summary>
    public interface IMovable
    {
    }
}

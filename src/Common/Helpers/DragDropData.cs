namespace Common.Helpers
{
    /// <summary>
    /// Drag-and-drop payload that carries one item (a tree item or a result element) between the
    /// job controls.
    /// </summary>
    public class DragDropData
    {
        public DragDropData(object item)
        {
            Item = item;
        }

        public object Item { get; private set; }
    }
}

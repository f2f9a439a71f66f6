using System.Windows.Controls;

namespace DrabeVan.Controls.CustomExpander
{
    /// <summary>
    /// Expander that groups a part of a properties view under a header; the part can be folded
    /// away.
    /// </summary>
    public class ContentExpander : Expander
    {
        public ContentExpander()
        {
            IsExpanded = true;
        }
    }
}

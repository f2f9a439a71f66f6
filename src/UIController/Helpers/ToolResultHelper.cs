using System.Collections.Generic;
using Common.Interfaces.DomainObjects;
using UIController.Controls;

namespace UIController.Helpers
{
    /// <summary>
    /// Builds the views that draw tool results on the image.
    /// </summary>
    public static class ToolResultHelper
    {
        /// <summary>
        /// One result view per tool result, keyed by the result; the view is bound to its tool
        /// afterwards (IToolResultView.SetImageProcessingTool). Null without results.
        /// </summary>
        public static IDictionary<object, IToolResultViewBase> GetVisualResults(this IEnumerable<IToolResultType> toolResults, bool showResultName = true)
        {
            if (toolResults == null)
            {
                return null;
            }
            var visualResults = new Dictionary<object, IToolResultViewBase>();
            foreach (var toolResult in toolResults)
            {
                if (toolResult != null && !visualResults.ContainsKey(toolResult))
                {
                    visualResults.Add(toolResult, new DecoderControl(showResultName));
                }
            }
            return visualResults;
        }
    }
}

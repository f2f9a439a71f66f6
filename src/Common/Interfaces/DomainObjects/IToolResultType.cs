/*
 * Wraps one tool result for display, with its image, selection state, phase and two parameter
 * reference keys.
 */
using System.Windows.Media;
using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result of a tool on an image.
    /// </summary>
    public interface IToolResultType : IChoiceItem
    {
        ImageSource Image { get; set; }
        int ImageId { get; }
        bool IsSelected { get; set; }
        /// <summary>
        /// Hides IChoiceItem.Item with a typed IToolResult.
        /// </summary>
        new IToolResult Item { get; set; }
        bool LogicalResult { get; }
        int ParamRefKey { get; }
        int ParamRefKey2 { get; }
        int PhaseId { get; }
        int ResultNumber { get; set; }
    }
}

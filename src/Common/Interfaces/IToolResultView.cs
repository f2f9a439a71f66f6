/*
 * Extends the base result view with two ways to set its tool and result, from a tool type or from
 * an IVisionTool, plus a phase id and a name-visibility flag.
 */
using Common.Interfaces.Controls;
using Common.Interfaces.DomainObjects;
using BaseInterfaces;

namespace Common.Interfaces
{
    public interface IToolResultView : IToolResultViewBase
    {
        void SetImageProcessingTool(IImageProcessingToolType ipt, IToolResultType toolResult);
        void SetImageProcessingTool(IVisionTool visionTool, IToolResultType toolResult);
        int PhaseId { get; set; }
        bool IsNameVisible { get; set; }
    }
}

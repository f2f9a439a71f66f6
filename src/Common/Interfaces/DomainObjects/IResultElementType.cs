using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Element of a result analysis that refers to a tool.
    /// </summary>
    public interface IResultElementType : IDomainObject, IChoiceItem
    {
        bool IsOperator { get; }
        int ParamId { get; }
        IImageProcessingToolType Tool { get; set; }
        void SetToolReference(IImageProcessingToolType tool);
    }
}

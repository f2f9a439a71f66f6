using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output format conditions of a tool.
    /// </summary>
    public interface IOutputFormatConditionsType : IChoiceItem
    {
    }
}

using BaseInterfaces;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Input of a task.
    /// </summary>
    public interface IInputType : ISubordinateChild, IHardwareDependentElement
    {
        bool IsInnerInput { get; set; }
    }
}

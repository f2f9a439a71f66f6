/*
 * Declares an internal contract exposing one readable and writable root task type.
 */
namespace MatrixMasterPlugin.Controls.AbstractTaskTreeControl
{
    using Common.Interfaces.DomainObjects;

    internal interface IAbstractTaskTreeHelper
    {
        ITaskType Root { get; set; }
    }
}

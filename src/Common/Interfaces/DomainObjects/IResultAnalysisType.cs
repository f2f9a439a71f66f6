/*
 * Exposes a result analysis's collection and expression kinds, its read-mode values, kernel
 * commands and a change-notification call.
 */
using System;
using Common.Interfaces.Plugin;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result analysis of a task.
    /// </summary>
    public interface IResultAnalysisType : IDomainObject
    {
        IAnalysisType CollectionType { get; }
        IExpressionType ExpressionType { get; }
        IKernelCommands KernelCommands { get; set; }
        int Key { get; set; }
        int MultipleReadMode { get; }
        int NoReadMode { get; set; }
        int PartialReadMode { get; }
        /// <summary>
        /// The new collection kind is given as a System.Type rather than as an instance.
        /// </summary>
        void ChangeCollectionType(Type type);
        IResultElementType GetResultElement();
        void NotifyObjectChanged();
    }
}

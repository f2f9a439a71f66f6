namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Success conditions of one tool kind.
    /// </summary>
    public interface IToolSuccessCondition : IDomainObject
    {
        void DefineImageProcessingToolImage();
    }
}

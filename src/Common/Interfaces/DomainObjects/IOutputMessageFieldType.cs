/*
 * Declares an output message field with integer justification, filling mode, number and tool
 * number, plus a read-only field kind.
 */
namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Field of an output message.
    /// </summary>
    public interface IOutputMessageFieldType : IMessageField, IDomainObject
    {
        int FieldJustification { get; set; }
        IMessageFieldElementType FieldType { get; }
        int FillingMode { get; set; }
        int Number { get; set; }
        int ToolNumber { get; set; }
    }
}

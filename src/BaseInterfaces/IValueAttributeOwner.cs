/*
 * Anything that carries one settable integer value attribute.
 */
namespace BaseInterfaces
{
    public interface IValueAttributeOwner
    {
        int ValueAttribute { get; set; }
    }
}

/*
 * Produces a serialized form as a MemoryStream; distinct from
 * System.Runtime.Serialization.ISerializable.
 */
using System.IO;

namespace Common.Interfaces
{
    public interface ISerializable
    {
        MemoryStream Serialize();
    }
}

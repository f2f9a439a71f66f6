// Part of the stand-in for the old synchronous Thrift runtime (see Thrift.cs).
using System.Collections.Generic;

namespace Thrift.Collections
{
    /// <summary>
    /// The set type of Thrift set fields.
    /// </summary>
    public class THashSet<T> : HashSet<T>
    {
    }
}

/*
 * Objects that carry a settable SchemaVersion.
 */
using System;

namespace Common.Interfaces
{
    public interface IVersionable
    {
        SchemaVersion Version { get; set; }
    }
}

/*
 * Loads state from a memory stream, returning a success flag.
 */
using System;
using System.IO;

namespace Common.Interfaces
{
    public interface IParsable
    {
        bool Parse(MemoryStream stream);
    }
}

/*
 * Checks a caller's version against the kernel assembly and reports one of three outcomes:
 * compliant, too old or too new.
 */
using System;

namespace BaseInterfaces
{
    public interface IKernelAssembly
    {
        KernelAssemblyCompliantEnum IsCompliantWithVersion(Version version);
    }

    public enum KernelAssemblyCompliantEnum
    {
        SpecifiedVersionCompliant,
        SpecifiedVersionTooOld,
        SpecifiedVersionTooNew
    }
}

/*
 * Exported through MEF as IKernelAssembly, it compares the major version of this assembly with a
 * given version; minor, build and revision numbers play no part.
 */
using System;
using System.ComponentModel.Composition;

namespace BaseInterfaces
{
    [Export(typeof(IKernelAssembly))]
    public class KernelAssembly : IKernelAssembly
    {
        public KernelAssemblyCompliantEnum IsCompliantWithVersion(Version version)
        {
            // Example: assembly 3.x against 3.y gives Compliant, against 2.y gives TooOld, and
            // against 4.y falls through to TooNew.
            if (System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major
                                == version.Major)
            {
                return KernelAssemblyCompliantEnum.SpecifiedVersionCompliant;
            }
            else if(System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major
                                > version.Major)
            {
                return KernelAssemblyCompliantEnum.SpecifiedVersionTooOld;
            }

            return KernelAssemblyCompliantEnum.SpecifiedVersionTooNew;
        }
    }
}

/*
 * Declares an empty public class whose parameterless constructor does nothing and holds no state.
 */
using BaseInterfaces;

namespace MatrixMasterPlugin
{
    public class JobServiceAux
    {
        public JobServiceAux()
        {
        }
    }
}

using System.Runtime.CompilerServices;

// The tests drive the internal device link (ThriftMatrixClient) against the device stand-in.
[assembly: InternalsVisibleTo("IVS.Tests")]

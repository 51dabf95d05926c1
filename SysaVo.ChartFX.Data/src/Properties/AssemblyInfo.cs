using System.Runtime.CompilerServices;

// The tests reach the internal data view provider and the providers' descriptors.
[assembly: InternalsVisibleTo("Dradevo.Tests")]

using System.Runtime.CompilerServices;

// The tests reach the internal border sources.
[assembly: InternalsVisibleTo("Dradevo.Tests")]

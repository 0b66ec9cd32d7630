using System.Runtime.CompilerServices;

// The tests read the module versions repository, which is internal.
[assembly: InternalsVisibleTo("Zaldato.Tests")]

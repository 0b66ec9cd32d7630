using System.Runtime.CompilerServices;

// The tests reach the address byte order and the download's receive handler.
[assembly: InternalsVisibleTo("Zaldato.Tests")]

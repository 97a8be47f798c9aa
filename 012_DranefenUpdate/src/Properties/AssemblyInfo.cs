using System.Runtime.CompilerServices;

// UpdateManager is internal; the tests drive it directly.
[assembly: InternalsVisibleTo("Dranefen.Tests")]

using System.Runtime.CompilerServices;

// The full canvas scan (internal) is set going by the examples and covered by the tests.
[assembly: InternalsVisibleTo("Examples")]
[assembly: InternalsVisibleTo("Tests")]

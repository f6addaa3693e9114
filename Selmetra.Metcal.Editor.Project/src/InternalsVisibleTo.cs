using System.Runtime.CompilerServices;

// The shared test project reaches the editor's internal classes (taggers, checkers, helpers).
[assembly: InternalsVisibleTo("BackEnd.Tests")]

using System.Runtime.CompilerServices;

// The model-call helpers of Extensions are internal; the tests call them.
[assembly: InternalsVisibleTo("BackEnd.Tests")]

// Lets the tests (and only their own calls) reach the stand-ins' internal switches,
// e.g. TORREREN_AppHelper.storePaysForTest.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Game.Tests")]

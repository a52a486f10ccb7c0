// Stand-in build detail (no real counterpart): the tests build snapshots for the app's snapshot wrapper.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("PriviMex.Tests")]

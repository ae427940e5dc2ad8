using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("TorbeRo.Tests")]

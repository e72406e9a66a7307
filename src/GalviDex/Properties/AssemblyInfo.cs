using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("GalviDex.Tests")]

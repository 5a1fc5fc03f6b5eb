// Empty stand-in for a Produire runtime or plugin assembly; compiled once per name.
[assembly: System.Reflection.AssemblyVersion("1.0.0.0")]

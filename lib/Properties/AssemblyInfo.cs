using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyVersion("1.0.6270.16225")]

using System;
using System.Resources;
using System.Reflection;

[assembly: AssemblyTitle("Quasato Module Core")]
[assembly: AssemblyDescription("Quasato generic module core")]
[assembly: AssemblyCompany("Quasato")]
[assembly: AssemblyProduct("Quasato Module Core")]
[assembly: AssemblyCopyright("(c) Quasato 2004-2011")]
[assembly: CLSCompliant(true)]
//
// Set assembly version/revision/build accordingly here:
//
[assembly: AssemblyVersion("1.0.3323.16831")]

[assembly: AssemblyDelaySign(false)]
[assembly: AssemblyKeyFile("")]

// The RAS stand-in (stubs/RasStandIn) derives from the connection module's internal RasApiBase.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("RasStandIn")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TapiStandIn")]

// Stand-in for Caliburn.Micro's WPF part, written from this repository's callers: the assemblies
// the bootstrapper selected; the bootstrappers build their MEF catalog from them and ViewLocator
// looks for views in them.
using System.Collections.Generic;
using System.Reflection;

namespace Caliburn.Micro
{
    public static class AssemblySource
    {
        public static readonly List<Assembly> Instance = new List<Assembly>();
    }
}

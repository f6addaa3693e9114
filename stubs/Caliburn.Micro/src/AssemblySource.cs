// Stands in for Caliburn.Micro's AssemblySource: the assemblies searched for views and exports.
using System.Reflection;

namespace Caliburn.Micro
{
    public static class AssemblySource
    {
        public static readonly BindableCollection<Assembly> Instance = new BindableCollection<Assembly>();
    }
}

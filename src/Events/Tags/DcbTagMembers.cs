using System.Reflection;

namespace JasperFx.Events.Tags;

/// <summary>
/// Registry of the assemblies that announced themselves for DCB tags. Each assembly's generated
/// module initializer calls <see cref="RegisterAssembly"/> when the module loads, so
/// <see cref="RegisteredAssemblies"/> lists every loaded assembly that carries tag readers.
/// </summary>
public static class DcbTagMembers
{
    // Module initializers of several assemblies may run on different threads.
    private static readonly object _lock = new();
    private static readonly List<Assembly> _assemblies = new();

    /// <summary>
    /// Records the assembly; registering it again keeps one entry.
    /// </summary>
    public static void RegisterAssembly(Assembly assembly)
    {
        lock (_lock)
        {
            if (!_assemblies.Contains(assembly)) _assemblies.Add(assembly);
        }
    }

    /// <summary>
    /// The assemblies registered so far, in registration order.
    /// </summary>
    public static IReadOnlyList<Assembly> RegisteredAssemblies
    {
        get
        {
            lock (_lock) return _assemblies.ToArray();
        }
    }
}

using System.Runtime.CompilerServices;

namespace JasperFx.Generated;

/// <summary>
/// Registers this assembly with <c>DcbTagMembers</c> when the module loads.
/// </summary>
internal static class JasperFxDcbTagReaders
{
    /// <summary>
    /// Runs once, before any type in this module is first accessed.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        JasperFx.Events.Tags.DcbTagMembers.RegisterAssembly(typeof(JasperFxDcbTagReaders).Assembly);
    }
}

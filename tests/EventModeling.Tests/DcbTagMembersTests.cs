/*
 * Checks that the event-modeling assembly is already registered with DcbTagMembers and that
 * registering it again still leaves exactly one entry.
 */
using JasperFx.Events.EventModeling;
using JasperFx.Events.Tags;

namespace EventModeling.Tests;

public class DcbTagMembersTests
{
    [Fact]
    public void module_initializer_registers_the_library_once()
    {
        var library = typeof(EventModelDescriptor).Assembly;

        Assert.Contains(library, DcbTagMembers.RegisteredAssemblies);

        DcbTagMembers.RegisterAssembly(library);
        Assert.Single(DcbTagMembers.RegisteredAssemblies, a => a == library);
    }
}

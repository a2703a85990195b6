using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using JasperFx.Descriptors;

namespace JasperFx.Events.EventModeling;

/// <summary>
///     The Specification resource type's record. Identity is the only key field and serves as the join key.
/// </summary>
public sealed record SpecificationDescriptor
{
    /// <param name="Identity">"Feature" or "Feature/Scenario" — the join key.</param>
    /// <param name="ResolvedTypes">The types bound to this specification; empty when none were resolved.</param>
    [JsonConstructor]
    public SpecificationDescriptor(string Identity, IReadOnlyList<TypeDescriptor> ResolvedTypes)
    {
        this.Identity = Identity;
        this.ResolvedTypes = ResolvedTypes;
    }

    /// <summary>
    /// Convenience form for a specification with no bound types, so ResolvedTypes is an empty list
    /// rather than null.
    /// </summary>
    public SpecificationDescriptor(string identity) : this(identity, Array.Empty<TypeDescriptor>()) { }

    public string Identity { get; init; }

    public IReadOnlyList<TypeDescriptor> ResolvedTypes { get; init; }

    [JsonIgnore]
    public string Feature => Identity.IndexOf('/') is var i && i >= 0 ? Identity[..i] : Identity;

    [JsonIgnore]
    public string? Scenario => Identity.IndexOf('/') is var i && i >= 0 ? Identity[(i + 1)..] : null;

    /// <summary>
    /// Parameter names match the positional constructor so deconstruction mirrors it.
    /// </summary>
    public void Deconstruct(out string Identity, out IReadOnlyList<TypeDescriptor> ResolvedTypes)
    {
        Identity = this.Identity;
        ResolvedTypes = this.ResolvedTypes;
    }
}

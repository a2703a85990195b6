using System.Collections.Immutable;
using JasperFx;
using JasperFx.Descriptors;
using Microsoft.Extensions.Logging;

namespace JasperFx.Events.EventModeling;

/// <summary>
/// One rendered Hotspot — an open question / gap in the event model. Lifted out of
/// the rendered board's "Questions And Gaps" appendix so the CLI's <c>dotnet eventmodeling
/// export</c> can pivot to a relational DBML store and project the hotspots as an ordered
/// gap queue.
/// </summary>
/// <param name="Text">The hotspot's prose text as it appears on the board (HTML
/// markup may be present — the consumer decides whether to strip it).</param>
/// <param name="Origin">Author-declared <see cref="HotspotOrigin.PendingSpecification"/>
/// (rendered from <c>MissingSliceName(name)</c>, carrying the missing slice's name in
/// <see cref="SpecificationIdentity"/>) versus <see cref="HotspotOrigin.Prose"/>
/// (rendered from a <c>MissingSlice.Blank()</c> placeholder or a free-form
/// <c>MissingSlice.For(reason)</c> question).</param>
/// <param name="SpecificationIdentity">The <c>MissingSlice.Name</c> when
/// <paramref name="Origin"/> is <see cref="HotspotOrigin.PendingSpecification"/>; null
/// otherwise. Cross-references the rendered slices the discovery surfaced — every
/// rendered slice with <c>Name == SpecificationIdentity</c> is the landed
/// implementation of this pending spec.</param>
public sealed record HotspotDescriptor(
    HotspotOrigin Origin,
    string Text,
    string? SpecificationIdentity = null)
{
    /// <summary>
    /// Convenience: a pending-specification marker hotspot. Used when a source
    /// learns about a missing slice through cross-aggregate reference
    /// (<see cref="MissingSlice.For{TSlice}"/>) or unresolved cross-slice link.
    /// </summary>
    public static HotspotDescriptor PendingSpecification(string specificationIdentity) => new(
        HotspotOrigin.PendingSpecification,
        Text: specificationIdentity,
        SpecificationIdentity: specificationIdentity);

    /// <summary>
    /// Convenience: an author-declared free-form prose hotspot. Used for
    /// <c>MissingSlice.Blank()</c> placeholders and <c>MissingSlice.For(reason)</c>
    /// questions.
    /// </summary>
    public static HotspotDescriptor Prose(string text) => new(HotspotOrigin.Prose, text);
}

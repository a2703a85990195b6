using JasperFx.Descriptors;

namespace JasperFx.Events.EventModeling;

/// <summary>
/// Runtime context about where a handler is published — route, projection,
/// service registration. The renderer uses this to suffix an "origin line" on
/// the wm-origin="route" block of the rendered slice.
/// </summary>
public sealed record PublisherOrigin
{
    /// <summary>
    /// Route and method are independent optional strings; nothing here requires both to be set
    /// together.
    /// </summary>
    public string? HttpRoute { get; init; }
    public string? HttpMethod { get; init; }
    /// <summary>
    /// The gRPC pair is likewise optional and unchecked, and may be set alongside the HTTP fields
    /// since no member excludes another.
    /// </summary>
    public string? GrpcService { get; init; }
    public string? GrpcMethod { get; init; }

    /// <summary>
    /// For handlers registered as part of a projection (Marten inline projection
    /// side-effects, Wolverine projection processors). The name links the rendered
    /// slice back to its <see cref="ViewDescriptor"/> so a reader can follow
    /// "TrayItemAdded" from a slice into the projection that owns it.
    /// </summary>
    public TypeDescriptor? ProjectionType { get; init; }

    /// <summary>
    /// Catch-all label for things like "scheduled local job" or "JasperFx async
    /// projection 'TrayItemsProjection'". Optional; rendered as additional context
    /// in the origin line.
    /// </summary>
    public string? Label { get; init; }
}

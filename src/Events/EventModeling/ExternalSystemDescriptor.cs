using System.Collections.Immutable;
using JasperFx;
using JasperFx.Descriptors;
using Microsoft.Extensions.Logging;

namespace JasperFx.Events.EventModeling;

/// <summary>
/// An external system seen by a messaging framework's runtime model.
/// Wolverine surfaces these (vendor SDK proxies, Wolverine interop endpoints, explicit
/// <c>AddExternalSystem</c> declarations); the renderer emits them as targets of
/// <see cref="PublisherKind.External"/> Translation slices.
/// </summary>
public sealed record ExternalSystemDescriptor(
    string Name,
    ExternalSystemDirection Direction,
    string? EndpointUri = null);

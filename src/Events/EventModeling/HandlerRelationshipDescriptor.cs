using System.Collections.Immutable;
using JasperFx;
using JasperFx.Descriptors;
using Microsoft.Extensions.Logging;

namespace JasperFx.Events.EventModeling;

/// <summary>
/// A single "X handles M and (optionally) emits E" pair in a
/// <see cref="IEventModelVisitable"/> implementation's output. Strictly more general
/// than a per-handler <see cref="EventModelSliceDescriptor"/>: an N:1, 1:N, or N:M
/// relationship expressed here is what motivates the API addition. <see cref="ToSliceDescriptor"/>
/// is the trivial one-handler-one-message projection that lifts a relationship into
/// the per-slice descriptor shape.
/// </summary>
public sealed record HandlerRelationshipDescriptor(
    TypeDescriptor HandlerType,
    TypeDescriptor MessageType,
    IReadOnlyList<TypeDescriptor> EmittedEvents,
    TypeDescriptor? TargetAggregate)
{
    /// <summary>
    /// How the handler is published — used to pick the EventModeling pattern
    /// when projected to a per-slice descriptor. <see cref="PublisherKind.Handler"/>
    /// projects to <see cref="SlicePattern.Command"/> + <see cref="TriggerKind.MessageHandler"/>.
    /// </summary>
    public PublisherKind Kind { get; init; }

    /// <summary>
    /// Optional runtime context about where this handler is published, such as an
    /// HTTP route or the <see cref="PublisherOrigin.ProjectionType"/> that owns it.
    /// Its <see cref="PublisherOrigin.Label"/> becomes the slice's origin label.
    /// </summary>
    public PublisherOrigin? Origin { get; init; }

    public EventModelSliceDescriptor ToSliceDescriptor(string? sliceName = null)
    {
        // The trigger kind is nullable because projection side-effects and unknown kinds have no
        // trigger; every unmatched PublisherKind value falls back to a Command slice with no
        // trigger.
        var (pattern, triggerKind) = Kind switch
        {
            PublisherKind.Handler            => (SlicePattern.Command,    (TriggerKind?)TriggerKind.MessageHandler),
            PublisherKind.HttpEndpoint       => (SlicePattern.Command,    TriggerKind.Http),
            PublisherKind.GrpcEndpoint       => (SlicePattern.Command,    TriggerKind.Grpc),
            PublisherKind.DirectBusCall      => (SlicePattern.Command,    TriggerKind.MessageHandler),
            PublisherKind.ProjectionSideEffect => (SlicePattern.Automation, null),
            PublisherKind.Scheduled          => (SlicePattern.Automation, TriggerKind.JobScheduler),
            PublisherKind.External           => (SlicePattern.Translation, TriggerKind.External),
            _                                => (SlicePattern.Command,    null)
        };

        // Without a sliceName the slice is named after the message type, so relationships sharing
        // a message type collide and are combined by EventModelDescriptor.Merge.
        return new EventModelSliceDescriptor(
            Name: sliceName ?? MessageType.Name,
            OriginLabel: Origin?.Label,
            Handler: null,
            TriggerEvent: MessageType,
            StateViewType: HandlerType,
            EmittedEvents: EmittedEvents,
            Processors: Array.Empty<TypeDescriptor>(),
            EventSubscriptions: Array.Empty<TypeDescriptor>()
        ) {
            Pattern = pattern,
            TriggerKind = triggerKind,
            TriggerOrigin = Origin,
            AggregateTypes = TargetAggregate is null
                ? Array.Empty<TypeDescriptor>()
                : new[] { TargetAggregate }
        };
    }
}

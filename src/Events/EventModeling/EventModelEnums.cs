/*
 * Declares plain enumerations that classify event-model elements, slice patterns, lanes, trigger
 * and publisher sources, aggregate kinds, external-system direction and hotspot origin; none sets
 * explicit values, so each member's number follows its declaration order, and reordering members
 * changes those numbers.
 */
namespace JasperFx.Events.EventModeling;

public enum EventModelElementKind
{
    Trigger,
    Command,
    Handler,
    Aggregate,
    Event,
    Message,
    Projection,
    ReadModel,
    ExternalSystem,
    Hotspot
}

public enum SlicePattern
{
    Command,
    View,
    Automation,
    Translation
}

public enum EventModelLane
{
    Wireframe,
    Command,
    EventStream,
    ReadModel
}

public enum TriggerKind
{
    Http,
    Grpc,
    MessageHandler,
    JobScheduler,
    Human,
    External
}

public enum AggregateKind
{
    WriteAggregate,
    ReadAggregate,
    ConsistentAggregate,
    BoundaryModel
}

/// <summary>
/// The default value, zero, is Inbound.
/// </summary>
public enum ExternalSystemDirection
{
    Inbound,
    Outbound
}

public enum HotspotOrigin
{
    PendingSpecification,
    Prose
}

public enum PublisherKind
{
    Handler,
    HttpEndpoint,
    GrpcEndpoint,
    DirectBusCall,
    ProjectionSideEffect,
    Scheduled,
    External
}

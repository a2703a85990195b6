using JasperFx.Descriptors;

namespace JasperFx.Events.EventModeling;

/// <summary>
/// One slice of the event model: what triggers it, the view it reads, what it emits and the
/// aggregates it touches. <see cref="EventModelDescriptor.Merge"/> combines the slices of the
/// same <see cref="Name"/> from several sources through <see cref="Merge"/>.
/// </summary>
public sealed record EventModelSliceDescriptor(
    string Name,
    string? OriginLabel,
    TypeDescriptor? Handler,
    TypeDescriptor? TriggerEvent,
    TypeDescriptor? StateViewType,
    IReadOnlyList<TypeDescriptor> EmittedEvents,
    IReadOnlyList<TypeDescriptor> Processors,
    IReadOnlyList<TypeDescriptor> EventSubscriptions)
{
    public SlicePattern Pattern { get; init; }

    /// <summary>
    /// Null where nothing triggers the slice, such as a projection side-effect.
    /// </summary>
    public TriggerKind? TriggerKind { get; init; }

    public PublisherOrigin? TriggerOrigin { get; init; }

    /// <summary>
    /// The types of the <see cref="AggregateDescriptor"/>s this slice touches.
    /// </summary>
    public IReadOnlyList<TypeDescriptor> AggregateTypes { get; init; } = Array.Empty<TypeDescriptor>();

    /// <summary>
    /// Folds a later slice of the same name into this one. The first occurrence wins, as in
    /// <see cref="EventModelDescriptor.Merge"/>: Name and Pattern stay, a nullable value is taken
    /// from <paramref name="other"/> only where this slice has none, and each list is this
    /// slice's entries followed by the other's that it does not hold yet by full name.
    /// </summary>
    public EventModelSliceDescriptor Merge(EventModelSliceDescriptor other) => this with
    {
        OriginLabel = OriginLabel ?? other.OriginLabel,
        Handler = Handler ?? other.Handler,
        TriggerEvent = TriggerEvent ?? other.TriggerEvent,
        StateViewType = StateViewType ?? other.StateViewType,
        TriggerKind = TriggerKind ?? other.TriggerKind,
        TriggerOrigin = TriggerOrigin ?? other.TriggerOrigin,
        EmittedEvents = Union(EmittedEvents, other.EmittedEvents),
        Processors = Union(Processors, other.Processors),
        EventSubscriptions = Union(EventSubscriptions, other.EventSubscriptions),
        AggregateTypes = Union(AggregateTypes, other.AggregateTypes)
    };

    private static IReadOnlyList<TypeDescriptor> Union(IReadOnlyList<TypeDescriptor> first, IReadOnlyList<TypeDescriptor> second)
    {
        var seen = new HashSet<string>(first.Select(x => x.FullName), StringComparer.Ordinal);
        return first.Concat(second.Where(x => seen.Add(x.FullName))).ToList();
    }
}

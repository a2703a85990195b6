using JasperFx.Descriptors;

namespace JasperFx.Events.EventModeling;

/// <summary>
/// One aggregate / decider on the event model. Slices reference it by type through
/// <see cref="EventModelSliceDescriptor.AggregateTypes"/>; <see cref="EventModelDescriptor.Merge"/>
/// keeps the first descriptor of each <see cref="TypeDescriptor.FullName"/>.
/// </summary>
public sealed record AggregateDescriptor(TypeDescriptor Type);

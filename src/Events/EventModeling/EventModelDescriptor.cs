using System.Collections.Immutable;
using JasperFx;
using JasperFx.Descriptors;
using Microsoft.Extensions.Logging;

namespace JasperFx.Events.EventModeling;

/// <summary>
///     Top-level descriptor returned by <see cref="IEventModelVisitable.VisitEventModel" />.
///     A single source contributes one descriptor; the CLI / Razor renderer walks them all and
///     merges by name and by <see cref="EventModelSliceDescriptor.Name" />.
/// </summary>
public sealed record EventModelDescriptor(
    string Name,
    IReadOnlyList<EventModelSliceDescriptor> Slices)
{
    /// <summary>
    ///     Optional aggregate / decider cross-cut. Populated by aggregate discovery when it
    ///     runs (Marten-side and other event sourcing frameworks both contribute). Slices
    ///     reference these descriptors by type via <see cref="EventModelSliceDescriptor.AggregateTypes"/>
    ///     so the renderer can tie related slices together when both are present.
    /// </summary>
    public IReadOnlyList<AggregateDescriptor> Aggregates { get; init; } = Array.Empty<AggregateDescriptor>();

    /// <summary>
    /// Merge any number of <see cref="EventModelDescriptor"/>s — typically
    /// the output of multiple <see cref="IEventModelVisitable"/>s — into a single
    /// descriptor. Slices with the same <see cref="EventModelSliceDescriptor.Name"/>
    /// are combined via <see cref="EventModelSliceDescriptor.Merge"/>; aggregates with
    /// the same type are deduplicated. Order is stable: the first occurrence of each
    /// slice / aggregate wins its position.
    /// </summary>
    public static EventModelDescriptor Merge(string name, IEnumerable<EventModelDescriptor> descriptors)
    {
        // Slices keep first-seen order in this list; the index maps a slice name to its position
        // so a later duplicate merges in place instead of appending.
        var orderedSlices = new List<EventModelSliceDescriptor>();
        // Ordinal comparison: names differing only by case, such as "AddItem" and "additem", stay
        // separate slices.
        var sliceIndex = new Dictionary<string, int>(StringComparer.Ordinal);
        var aggregates = new List<AggregateDescriptor>();
        // Aggregates dedupe on type full name with no merging, so when two sources describe the
        // same type, the first descriptor seen is kept whole and later ones are dropped.
        var seenAggregateTypes = new HashSet<string>(StringComparer.Ordinal);

        foreach (var descriptor in descriptors)
        {
            foreach (var slice in descriptor.Slices)
            {
                // A repeated name folds into the earlier slice, e.g. sources A [X, Y] and B [Y, Z]
                // give [X, Y(A merged with B), Z].
                if (sliceIndex.TryGetValue(slice.Name, out var existing))
                {
                    orderedSlices[existing] = orderedSlices[existing].Merge(slice);
                }
                else
                {
                    // Record the index before adding, so it equals the new element's position.
                    sliceIndex[slice.Name] = orderedSlices.Count;
                    orderedSlices.Add(slice);
                }
            }

            foreach (var aggregate in descriptor.Aggregates)
            {
                // HashSet.Add returns false for an already-seen full name, which skips the
                // duplicate.
                if (seenAggregateTypes.Add(aggregate.Type.FullName)) aggregates.Add(aggregate);
            }
        }

        // Aggregates from all inputs are kept; any other per-descriptor data on the inputs is not
        // carried over.
        return new EventModelDescriptor(name, orderedSlices)
        {
            Aggregates = aggregates
        };
    }
}

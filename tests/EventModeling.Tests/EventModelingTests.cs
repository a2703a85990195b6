/*
 * Pins down how handler relationships become slices, how slices and whole models merge, and how
 * hotspot and specification descriptors are built and serialized. Merges match types by full name,
 * so the T helper gives every type a Shop-prefixed full name. The JSON tests check that a merged
 * model and a specification survive a serialize-deserialize round trip.
 */
using System.Text.Json;
using JasperFx.Descriptors;
using JasperFx.Events.EventModeling;

namespace EventModeling.Tests;

public class EventModelingTests
{
    /// <summary>
    /// Gives each type the full name Shop.&lt;name&gt;. Two calls with the same name compare equal,
    /// which the assertions rely on.
    /// </summary>
    private static TypeDescriptor T(string name) => new(name, "Shop." + name);

    [Fact]
    public void lifts_a_handler_relationship_into_a_slice()
    {
        var origin = new PublisherOrigin { HttpRoute = "/cart/items", HttpMethod = "POST", Label = "POST /cart/items" };
        var relationship = new HandlerRelationshipDescriptor(T("AddItemHandler"), T("AddItem"), [T("ItemAdded")], T("Cart"))
        {
            Kind = PublisherKind.HttpEndpoint,
            Origin = origin
        };

        // The slice is named after the message type and keeps both the origin instance and its
        // label. It uses the handler type as its state view and leaves Handler null.
        var slice = relationship.ToSliceDescriptor();

        Assert.Equal("AddItem", slice.Name);
        Assert.Equal("POST /cart/items", slice.OriginLabel);
        Assert.Same(origin, slice.TriggerOrigin);
        Assert.Null(slice.Handler);
        Assert.Equal(T("AddItem"), slice.TriggerEvent);
        Assert.Equal(T("AddItemHandler"), slice.StateViewType);
        Assert.Equal([T("ItemAdded")], slice.EmittedEvents);
        Assert.Equal([T("Cart")], slice.AggregateTypes);
        // HttpEndpoint selects the Command pattern with an Http trigger; the theory below covers
        // every kind.
        Assert.Equal((SlicePattern.Command, TriggerKind.Http), (slice.Pattern, slice.TriggerKind));
    }

    [Fact]
    public void explicit_slice_name_wins_and_missing_origin_or_aggregate_stay_empty()
    {
        var slice = new HandlerRelationshipDescriptor(T("H"), T("M"), [], null).ToSliceDescriptor("Named");

        Assert.Equal("Named", slice.Name);
        Assert.Null(slice.OriginLabel);
        Assert.Null(slice.TriggerOrigin);
        Assert.Empty(slice.AggregateTypes);
    }

    [Theory]
    [InlineData(PublisherKind.Handler, SlicePattern.Command, TriggerKind.MessageHandler)]
    [InlineData(PublisherKind.HttpEndpoint, SlicePattern.Command, TriggerKind.Http)]
    [InlineData(PublisherKind.GrpcEndpoint, SlicePattern.Command, TriggerKind.Grpc)]
    [InlineData(PublisherKind.DirectBusCall, SlicePattern.Command, TriggerKind.MessageHandler)]
    [InlineData(PublisherKind.ProjectionSideEffect, SlicePattern.Automation, null)]
    [InlineData(PublisherKind.Scheduled, SlicePattern.Automation, TriggerKind.JobScheduler)]
    [InlineData(PublisherKind.External, SlicePattern.Translation, TriggerKind.External)]
    [InlineData((PublisherKind)99, SlicePattern.Command, null)]
    public void each_publisher_kind_picks_pattern_and_trigger(PublisherKind kind, SlicePattern pattern, TriggerKind? trigger)
    {
        // Unknown kinds such as 99 fall back to Command with no trigger. ProjectionSideEffect is
        // the one known kind that also has no trigger.
        var slice = new HandlerRelationshipDescriptor(T("H"), T("M"), [], null) { Kind = kind }.ToSliceDescriptor();

        Assert.Equal((pattern, trigger), (slice.Pattern, slice.TriggerKind));
    }

    [Fact]
    public void merges_sources_in_first_seen_order_and_keeps_the_first_aggregate_of_a_type()
    {
        // A bare slice with every optional value null and every list empty, so the merge shows
        // which source supplies each value.
        static EventModelSliceDescriptor Slice(string name) => new(name, null, null, null, null, [], [], []);
        var cart = new AggregateDescriptor(T("Cart"));
        var a = new EventModelDescriptor("A", [Slice("X"), Slice("Y")]) { Aggregates = [cart] };
        // Slice names match case-sensitively. Y folds into A's Y and takes B's origin label
        // because A's was null, while x stays apart from X.
        var b = new EventModelDescriptor("B", [Slice("Y") with { OriginLabel = "from B" }, Slice("Z"), Slice("x")])
        {
            // CartV2 has the full name Shop.Cart, the same as A's aggregate, so the merge drops it
            // and keeps the first Cart instance.
            Aggregates = [new AggregateDescriptor(new TypeDescriptor("CartV2", "Shop.Cart")), new AggregateDescriptor(T("Order"))]
        };

        var merged = EventModelDescriptor.Merge("All", [a, b]);

        Assert.Equal("All", merged.Name);
        Assert.Equal(["X", "Y", "Z", "x"], merged.Slices.Select(s => s.Name));
        Assert.Equal("from B", merged.Slices[1].OriginLabel);
        Assert.Same(cart, merged.Aggregates[0]);
        Assert.Equal(["Cart", "Order"], merged.Aggregates.Select(x => x.Type.Name));

        var json = JsonSerializer.Serialize(merged);
        // Serializing the deserialized copy must produce identical JSON, so the merged model loses
        // nothing in the round trip.
        Assert.Equal(json, JsonSerializer.Serialize(JsonSerializer.Deserialize<EventModelDescriptor>(json)));
    }

    [Fact]
    public void slice_merge_keeps_first_values_and_unions_lists_by_full_name()
    {
        var first = new EventModelSliceDescriptor("S", null, T("H1"), T("M"), null, [T("E1")], [], [T("E1")])
        {
            Pattern = SlicePattern.Command,
            AggregateTypes = [T("Cart")]
        };
        var origin = new PublisherOrigin { Label = "job" };
        // Renamed has the full name Shop.E1, so the union treats it as E1 and keeps the first
        // slice's descriptor.
        var second = new EventModelSliceDescriptor("S", "later", T("H2"), T("Other"), T("View"),
            [new TypeDescriptor("Renamed", "Shop.E1"), T("E2")], [T("P")], [])
        {
            Pattern = SlicePattern.Automation,
            TriggerKind = TriggerKind.JobScheduler,
            TriggerOrigin = origin,
            AggregateTypes = [T("Cart"), T("Order")]
        };

        // Scalars keep the first slice's non-null value and fill nulls from the second. Pattern
        // stays Command, while OriginLabel, StateViewType, TriggerKind and TriggerOrigin come from
        // the second slice. Lists are unioned in order with duplicates dropped.
        var merged = first.Merge(second);

        Assert.Equal(SlicePattern.Command, merged.Pattern);
        Assert.Equal("later", merged.OriginLabel);
        Assert.Equal((T("H1"), T("M"), T("View")), (merged.Handler, merged.TriggerEvent, merged.StateViewType));
        Assert.Equal(TriggerKind.JobScheduler, merged.TriggerKind);
        Assert.Same(origin, merged.TriggerOrigin);
        Assert.Equal([T("E1"), T("E2")], merged.EmittedEvents);
        Assert.Equal([T("P")], merged.Processors);
        Assert.Equal([T("E1")], merged.EventSubscriptions);
        Assert.Equal([T("Cart"), T("Order")], merged.AggregateTypes);
    }

    [Fact]
    public void marks_pending_specification_and_prose_hotspots()
    {
        // PendingSpecification puts the name into both text fields, while Prose passes only the
        // question.
        Assert.Equal(new HotspotDescriptor(HotspotOrigin.PendingSpecification, "RemoveItem", "RemoveItem"),
            HotspotDescriptor.PendingSpecification("RemoveItem"));
        Assert.Equal(new HotspotDescriptor(HotspotOrigin.Prose, "Who approves refunds?"),
            HotspotDescriptor.Prose("Who approves refunds?"));
    }

    [Theory]
    [InlineData("Checkout/Empty cart", "Checkout", "Empty cart")]
    [InlineData("Checkout", "Checkout", null)]
    public void splits_specification_identity_into_feature_and_scenario(string identity, string feature, string? scenario)
    {
        // The text before the slash becomes the feature and the text after it the scenario.
        // Without a slash the scenario is null.
        var spec = new SpecificationDescriptor(identity);

        Assert.Equal((feature, scenario), (spec.Feature, spec.Scenario));
    }

    [Fact]
    public void specification_round_trips_through_json_without_feature_and_scenario()
    {
        var spec = new SpecificationDescriptor("Checkout/Empty cart", [T("Cart")]);

        var json = JsonSerializer.Serialize(spec);
        var back = JsonSerializer.Deserialize<SpecificationDescriptor>(json)!;

        // Feature and Scenario are not written; only Identity and ResolvedTypes need to survive
        // the round trip.
        Assert.DoesNotContain("Feature", json);
        Assert.DoesNotContain("Scenario", json);
        Assert.Equal(spec.Identity, back.Identity);
        Assert.Equal(spec.ResolvedTypes, back.ResolvedTypes);
    }
}

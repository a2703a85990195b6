/*
 * Describes a shop's handlers from two sources. Each handler relationship is lifted into a slice,
 * and its publisher kind sets the slice's pattern and trigger. Both sources are then merged into
 * one model, which is printed as indented JSON.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using JasperFx.Descriptors;
using JasperFx.Events.EventModeling;

// Two sources describe the handlers of a small shop; the merged model is what a renderer walks.
static TypeDescriptor T(string name) => new(name, "Shop." + name);

var cart = new AggregateDescriptor(T("Cart"));

// This slice is named after its message, AddItem. It gets the Command pattern, an Http trigger and
// the origin label POST /cart/items.
var http = new EventModelDescriptor("Http", new[]
{
    new HandlerRelationshipDescriptor(T("AddItemEndpoint"), T("AddItem"), new[] { T("ItemAdded") }, T("Cart"))
    {
        Kind = PublisherKind.HttpEndpoint,
        Origin = new PublisherOrigin { HttpRoute = "/cart/items", HttpMethod = "POST", Label = "POST /cart/items" }
    }.ToSliceDescriptor(),
    new HandlerRelationshipDescriptor(T("CheckoutHandler"), T("Checkout"), new[] { T("CheckedOut") }, T("Cart"))
    {
        Kind = PublisherKind.Handler
    }.ToSliceDescriptor()
}) { Aggregates = new[] { cart } };

var messaging = new EventModelDescriptor("Messaging", new[]
{
    // Both sources handle Checkout: the merge folds this slice into the first one.
    new HandlerRelationshipDescriptor(T("CheckoutAuditor"), T("Checkout"), new[] { T("CheckoutAudited") }, null)
    {
        Kind = PublisherKind.Handler
    }.ToSliceDescriptor(),
    new HandlerRelationshipDescriptor(T("AbandonedCartJob"), T("ExpireCarts"), new[] { T("CartAbandoned") }, T("Cart"))
    {
        Kind = PublisherKind.Scheduled,
        Origin = new PublisherOrigin { Label = "scheduled local job" }
    }.ToSliceDescriptor(),
    new HandlerRelationshipDescriptor(T("PaymentGateway"), T("CheckedOut"), new[] { T("PaymentRequested") }, null)
    {
        // External maps to a Translation slice, and the explicit name RequestPayment replaces the
        // default name CheckedOut.
        Kind = PublisherKind.External
    }.ToSliceDescriptor("RequestPayment")
}) { Aggregates = new[] { cart } };

// Both sources list the Cart aggregate. The merge keeps a single Cart because aggregates are
// matched by full type name.
var merged = EventModelDescriptor.Merge("Shop", new[] { http, messaging });

Console.WriteLine(JsonSerializer.Serialize(merged, new JsonSerializerOptions
{
    WriteIndented = true,
    Converters = { new JsonStringEnumConverter() }
}));

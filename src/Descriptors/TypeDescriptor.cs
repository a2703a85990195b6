namespace JasperFx.Descriptors;

/// <summary>
/// A .NET type as the descriptors name it: by value rather than by <see cref="Type"/>, so that
/// descriptors serialize to JSON and read back. <see cref="FullName"/> is the identity that
/// merges compare; <see cref="Name"/> is the short name that slices are named after.
/// </summary>
public sealed record TypeDescriptor(string Name, string FullName);

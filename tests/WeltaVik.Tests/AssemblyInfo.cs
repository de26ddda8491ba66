using Xunit;

// The helpers keep the session, the key and the database path in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

using Xunit;

// The Unity stand-in's engine is static: tests that run frames must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

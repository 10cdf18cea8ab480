// The engine stand-in is static: tests that drive it must not run at the same time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

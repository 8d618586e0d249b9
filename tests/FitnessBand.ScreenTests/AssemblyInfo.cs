// The screen tests share the app's singletons in one process: one test at a time.
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

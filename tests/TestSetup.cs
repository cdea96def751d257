using Xunit;

// The tests share process-wide state (PRIMELOG_HOME, the host stand-in's singletons): run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

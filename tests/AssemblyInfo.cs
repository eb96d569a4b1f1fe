using Xunit;

// The tests share one database file, one iTrac folder and one display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

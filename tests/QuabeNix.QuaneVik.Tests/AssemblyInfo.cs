using Xunit;

// The database and the view models are the program's own, one of each: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

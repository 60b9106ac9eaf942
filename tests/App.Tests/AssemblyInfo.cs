using Xunit;

// The program keeps its product, engine, phones and windows in static state: the tests of this
// project run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

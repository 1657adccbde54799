// MAUI keeps its dispatcher and application in statics, and OPENDATA_URL is one per process:
// the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

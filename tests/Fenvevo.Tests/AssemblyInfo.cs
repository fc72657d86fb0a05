using Xunit;

// The program's services (PropertyService, ResourceService, the event bus) are process-wide, so
// the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

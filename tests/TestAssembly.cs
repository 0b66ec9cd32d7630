using Xunit;

// The command hubs and events the parts register on are static, shared by every test class:
// the classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

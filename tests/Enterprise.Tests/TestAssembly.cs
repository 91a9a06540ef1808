// Several tests build the program's container, which sets the static ServiceLocator: run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

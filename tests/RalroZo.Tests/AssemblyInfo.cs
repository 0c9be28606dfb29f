// The program's state (its settings, the signed-in request, the document locks) is static: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

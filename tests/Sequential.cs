// The interpreter's tests capture the console, and the reductor's share files in the working directory.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

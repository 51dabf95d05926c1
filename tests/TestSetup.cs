// WinForms under Mono is not safe on two threads at once: the tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

using Xunit;

// the forms share one BalanceCore (Program's) and one X display: tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

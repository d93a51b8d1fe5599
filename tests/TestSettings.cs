// The forms under test share one display, one HOME and the instrument stand-in: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

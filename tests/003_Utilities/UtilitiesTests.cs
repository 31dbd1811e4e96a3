using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using Utilities;
using Xunit;

namespace Tests.UtilitiesTests
{
    public class RetryTests
    {
        [Fact]
        public void RetriesUntilThePredicateHoldsOrTheTriesRunOut()
        {
            int calls = 0;
            Assert.Equal(3, UtilityMethods.Retry(1, 5, () => ++calls, n => n == 3));
            Assert.Equal(3, calls);

            calls = 0;
            Assert.Equal(2, UtilityMethods.Retry(1, 2, () => ++calls, n => false));
        }
    }

    public class ExtensionsTests
    {
        [Fact]
        public void NegativeValuesRoundAwayFromZero()
        {
            Assert.Equal(-3, "-2.6".TranslateToInt());
            Assert.Equal(-3, (-2.6).TranslateToInt());
            Assert.Equal(-3, (-2.6f).TranslateToInt());
            Assert.Equal(3, "2.6".TranslateToInt());
        }

        [Fact]
        public void AFileOpenForReadingElsewhereComparesEqualToItsCopy()
        {
            var file1 = System.IO.Path.GetTempFileName();
            var file2 = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(file1, "same");
            System.IO.File.WriteAllText(file2, "same");
            using (new System.IO.FileStream(file1, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
            {
                Assert.True(file1.CompareFiles(file2));
            }
        }
    }

    public class ThreadQueueTests
    {
        [Fact]
        public void ProcessesItemsInOrderAndSignalsWhenQuiet()
        {
            var done = new List<string>();
            var quiet = new ManualResetEventSlim();
            using (var queue = new ThreadQueue<string>(s => { lock (done) done.Add(s); }, "test"))
            {
                queue.Pause(true);
                queue.OnQuiescentAfterProcessing += (s, e) => quiet.Set();
                queue.AddItem(new[] { "a", "b", "c" });
                queue.RemoveItem("b");
                Assert.Equal(2, queue.Count);
                queue.Pause(false);
                Assert.True(quiet.Wait(5000));
                queue.Shutdown(true, 5000);
            }
            Assert.Equal(new[] { "a", "c" }, done);
        }

        [Fact]
        public void RefusesToBeBuiltWithoutAnAction()
        {
            Assert.Throws<Exception>(() => new ThreadQueue<string>(null));
        }
    }

    public class CommandTests
    {
        private class ViewModel : ViewModelBaseDispatcher
        {
            public ViewModel(Dispatcher dispatcher) : base(dispatcher) { }

            private bool ready;

            public bool Ready
            {
                get { return ready; }
                set { ready = value; OnPropertyChanged(); }
            }
        }

        [Fact]
        public void CanExecuteFollowsTheViewModelAndExecuteRunsTheAction()
        {
            var viewModel = new ViewModel(Dispatcher.CurrentDispatcher);
            object executedWith = null;
            var command = new Command(viewModel, p => executedWith = p, p => viewModel.Ready);
            Assert.False(command.CanExecute(null));
            viewModel.Ready = true;
            Assert.True(command.CanExecute(null));
            command.Execute(42);
            Assert.Equal(42, executedWith);
            Assert.Throws<Exception>(() => new Command(null, p => { }));
        }
    }

    public class DisposalTests
    {
        [Fact]
        public void DisposeHelpersCallTheirActionsOnce()
        {
            var calls = new List<string>();
            using (new DisposeAndInitActionCaller(() => calls.Add("init"), () => calls.Add("done")))
            {
                calls.Add("body");
            }
            using (new DisposeActionCaller(() => calls.Add("disposed"))) { }
            Assert.Equal(new[] { "init", "body", "done", "disposed" }, calls);

            bool isDisposed = false;
            UtilityMethods.DisposeImplementation(false, ref isDisposed, () => calls.Add("managed"), () => calls.Add("base"), () => calls.Add("unmanaged"));
            UtilityMethods.DisposeImplementation(true, ref isDisposed, () => calls.Add("again"), null);
            Assert.Equal(new[] { "init", "body", "done", "disposed", "unmanaged", "base" }, calls);

            var disposable = new DisposeActionCaller(() => { throw new InvalidOperationException(); });
            Assert.False(DisposeBase.DisposeAndNull(ref disposable));
            Assert.Null(disposable);
        }
    }
}

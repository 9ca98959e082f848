// Stands in for the phone platform (what MainActivity's LoadApplication(new App()) does): the console's main thread
// becomes the UI thread, the app runs on it until the page's async work is done, and the page's screen is written
// to standard output, each label's text and each image's source, one a line, in the order of the layout tree.
using System;
using System.Collections.Concurrent;
using System.Threading;
using SimplifiedWeatherApp;
using Xamarin.Forms;

namespace ConsoleHost
{
    public static class Program
    {
        public static int Main()
        {
            var uiThread = new UiThreadContext();
            // Must be set before App is built: an async void method registers with the context
            // current when it starts. Set later, the count stays 0 and RunUntilDone returns at
            // once.
            SynchronizationContext.SetSynchronizationContext(uiThread);
            var app = new App();
            uiThread.RunUntilDone();
            Show(((ContentPage)app.MainPage).Content);
            return 0;
        }

        static void Show(View view)
        {
            if (view is Label label)
            {
                Console.WriteLine(label.Text);
            }
            else if (view is Image image)
            {
                Console.WriteLine(image.Source is UriImageSource uri ? uri.Uri.ToString() : ((FileImageSource)image.Source).File);
            }
            else if (view is Layout<View> layout)
            {
                foreach (var child in layout.Children)
                {
                    Show(child);
                }
            }
        }
    }

    // Runs posted work on the thread that calls RunUntilDone, and counts the async void methods still running; what they
    // post as they end runs too, so that an exception that escapes one of them ends the program as it ends the app.
    class UiThreadContext : SynchronizationContext
    {
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        int running;

        public override void Post(SendOrPostCallback callback, object state) => work.Add(() => callback(state));

        public override void OperationStarted() => Interlocked.Increment(ref running);

        public override void OperationCompleted()
        {
            // The empty item wakes a Take that is waiting, so the loop sees the count at 0.
            if (Interlocked.Decrement(ref running) == 0)
            {
                work.Add(() => { });
            }
        }

        public void RunUntilDone()
        {
            while (Volatile.Read(ref running) > 0)
            {
                work.Take()();
            }
            // Runs what was posted after the count reached 0, such as an exception rethrown from
            // an async void method.
            while (work.TryTake(out var rest))
            {
                rest();
            }
        }
    }
}

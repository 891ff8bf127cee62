using System;
using System.IO;
using FormsPlatform;
using Synolin.Constants;
using Synolin.Models;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Synolin.Tests
{
    /// <summary>
    /// Starts the app on the phone stand-in, with a fresh device database.
    /// </summary>
    public static class Driver
    {
        public static App Launch(User saved = null, string platform = "Android")
        {
            Phone.Init(platform);
            App.DBHelper.DatabaseName = Path.Combine(Path.GetTempPath(), $"synolin-test-{Guid.NewGuid():N}.db3");
            if (saved != null)
                Await(App.DBHelper.SaveUserAsync(saved));
            return Phone.Restart(() => new App());
        }

        /// <summary>
        /// Runs the main thread until the task ends, and gives its result.
        /// </summary>
        public static T Await<T>(System.Threading.Tasks.Task<T> task)
        {
            Assert.True(Phone.WaitFor(() => task.IsCompleted), "the task did not end");
            return task.Result;
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ApiServer;
using FormsPlatform;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Synolin.Constants;
using Synolin.Models;
using Synolin.Services;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Synolin.Tests
{
    /// <summary>
    /// The stand-in server on a free loopback port, with fresh seed data.
    /// </summary>
    public sealed class TestServer : IDisposable
    {
        readonly WebApplication app;

        public TestServer()
        {
            app = ApiHost.Build(new[] { "--urls", "http://127.0.0.1:0" });
            Task.Run(() => app.StartAsync()).Wait();
            Url = app.Urls.First();
            State = app.Services.GetRequiredService<ServerState>();
        }

        public string Url { get; }
        public ServerState State { get; }
        public Account Account(string email) => State.Data.Users.Single(u => u.UserEmail == email);
        public string LastMail(string to) => State.Outbox.Last(m => m.To == to).Body;

        public void Dispose() => Task.Run(() => app.StopAsync()).Wait();
    }

    /// <summary>
    /// Starts the app on the phone stand-in with a fresh device database, and drives its pages as a
    /// person would.
    /// </summary>
    public static class Driver
    {
        public static App Launch(TestServer server = null, User saved = null, string platform = "Android", Action device = null)
        {
            Phone.Init(platform);
            Plugin.Geolocator.CrossGeolocator.Current.DevicePosition = new Plugin.Geolocator.Abstractions.Position(18.5204, 73.8567);
            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = true;
            Plugin.Permissions.CrossPermissions.Current.CameraStatus = Plugin.Permissions.Abstractions.PermissionStatus.Granted;
            Plugin.Permissions.CrossPermissions.Current.RequestAnswer = Plugin.Permissions.Abstractions.PermissionStatus.Granted;
            Api.BaseAddress = (server?.Url ?? "http://127.0.0.1:9") + "/api";
            GoogleApiService.BaseAddress = (server?.Url ?? "http://127.0.0.1:9") + "/youtube/v3";
            App.DBHelper.DatabaseName = Path.Combine(Path.GetTempPath(), $"synolin-test-{Guid.NewGuid():N}.db3");
            if (saved != null)
                Await(App.DBHelper.SaveUserAsync(saved));
            device?.Invoke();
            return Phone.Restart(() => new App());
        }

        /// <summary>
        /// Starts the app and signs in on the Login page; Setup interests opens.
        /// </summary>
        public static Synolin.Views.SetupInterestsPage SignIn(TestServer server, string email = "asha@example.com", string password = "secret1")
        {
            Launch(server);
            Type("Username", email);
            Type("Password", password);
            Tap("Login");
            return WaitForPage<Synolin.Views.SetupInterestsPage>();
        }

        /// <summary>
        /// Starts the app for a user saved on the device: the Stores page opens and lists its first page.
        /// </summary>
        public static Synolin.Views.StoresPage OpenStores(TestServer server, long userId = 1)
        {
            Launch(server, saved: new User { UserId = userId, FavBizTypes = new List<BusinessCategory>() });
            var page = WaitForPage<Synolin.Views.StoresPage>();
            Until(() => StoreList().Count > 0, "stores");
            Phone.Pump(50);
            return page;
        }

        public static List<Store> StoreList() => ((System.Collections.IEnumerable)On<ListView>().Single().ItemsSource).Cast<Store>().ToList();

        /// <summary>
        /// Runs the main thread until the task ends, and gives its result.
        /// </summary>
        public static T Await<T>(Task<T> task)
        {
            Assert.True(Phone.WaitFor(() => task.IsCompleted), "the task did not end");
            return task.Result;
        }

        public static void Until(Func<bool> condition, string what) => Assert.True(Phone.WaitFor(condition), "waited for " + what);

        public static T WaitForPage<T>() where T : Page
        {
            Until(() => Phone.CurrentPage is T, typeof(T).Name);
            return (T)Phone.CurrentPage;
        }

        public static string LastAlert => Phone.Alerts.LastOrDefault();

        public static void WaitForAlert(string text) => Until(() => Phone.Alerts.Any(a => a.Contains(text)), "alert " + text);

        public static IEnumerable<Element> Descendants(Element root)
        {
            foreach (Element child in ((IElementController)root).LogicalChildren)
            {
                yield return child;
                foreach (var nested in Descendants(child))
                    yield return nested;
            }
        }

        public static IEnumerable<T> On<T>(Element root = null) => Descendants(root ?? Phone.CurrentPage).OfType<T>();

        public static Entry Entry(string placeholder) => On<Entry>().Single(e => e.Placeholder == placeholder);

        public static void Type(string placeholder, string text) => Entry(placeholder).Text = text;

        /// <summary>
        /// Taps the button with this text, else the gesture recognizer over the label with it.
        /// </summary>
        public static void Tap(string text, Element root = null)
        {
            var button = On<Button>(root).FirstOrDefault(b => b.Text == text && b.IsVisible);
            if (button != null)
            {
                Assert.True(button.IsEnabled, text + " is enabled");
                ((IButtonController)button).SendClicked();
            }
            else
                Tap(On<Label>(root).First(l => l.Text == text));
        }

        /// <summary>
        /// Taps the nearest gesture recognizer on the view or its parents.
        /// </summary>
        public static void Tap(View view)
        {
            for (Element e = view; e != null; e = e.Parent)
            {
                var tap = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null)
                {
                    tap.SendTapped((View)e);
                    return;
                }
            }
            throw new InvalidOperationException("nothing to tap");
        }

        /// <summary>
        /// Taps the page's close image.
        /// </summary>
        public static void Close() => Tap(On<Image>().First(i => (i.Source as FileImageSource)?.File == "ic_close.png"
            || (i.Source as UriImageSource)?.Uri.ToString().Contains("ic_close.svg") == true));

        /// <summary>
        /// Taps the card of the named store in the list, and waits for its detail.
        /// </summary>
        public static Synolin.ViewModels.StoreDetailPageViewModel OpenStore(string name)
        {
            var list = On<ListView>().Single();
            Tap(On<Label>(Cells(list, false).Single(c => ((Store)c.BindingContext).StoreName == name)).First());
            var vm = (Synolin.ViewModels.StoreDetailPageViewModel)WaitForPage<Synolin.Views.StoreDetailPage>().BindingContext;
            Until(() => vm.StoreImages != null, "store detail");
            return vm;
        }

        /// <summary>
        /// The cells a list shows, made as the phone makes them when they scroll into view.
        /// </summary>
        public static List<View> Cells(ListView list, bool appearing = true)
        {
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            var cells = new List<View>();
            for (int i = 0; i < items.Count; i++)
            {
                var cell = items[i];
                if (appearing)
                    list.SendCellAppearing(cell);
                cells.Add(((ViewCell)cell).View);
            }
            return cells;
        }
    }
}

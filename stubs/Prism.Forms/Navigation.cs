// Stand-in for Prism.Forms navigation and dialogs. A name beginning with "/" replaces the main page (so does
// the first page); any other name is pushed modally; GoBackAsync pops the top modal page.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(Ioc.IContainerRegistry containerRegistry);
    }
}

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void RegisterForNavigation<TView>() where TView : Page;
        void RegisterForNavigation<TView, TViewModel>() where TView : Page;
    }
}

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);
        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
    }

    public class PageDialogService : IPageDialogService
    {
        public Task DisplayAlertAsync(string title, string message, string cancelButton) =>
            Application.Current.MainPage.DisplayAlert(title, message, cancelButton);

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton) =>
            Application.Current.MainPage.DisplayAlert(title, message, acceptButton, cancelButton);
    }
}

namespace Prism.Navigation
{
    public class NavigationParameters : Dictionary<string, object>
    {
    }

    public interface INavigatedAware
    {
        void OnNavigatedFrom(NavigationParameters parameters);
        void OnNavigatedTo(NavigationParameters parameters);
    }

    public interface INavigatingAware
    {
        void OnNavigatingTo(NavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware, INavigatingAware
    {
    }

    public interface INavigationService
    {
        Task NavigateAsync(string name, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
        Task NavigateAsync(Uri uri, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
        Task GoBackAsync(NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
    }

    public class PageNavigationService : INavigationService
    {
        readonly Unity.PrismApplication app;

        public PageNavigationService(Unity.PrismApplication app)
        {
            this.app = app;
        }

        public Task NavigateAsync(Uri uri, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true) =>
            NavigateAsync(uri.OriginalString, parameters, useModalNavigation, animated);

        /// <summary>
        /// useModalNavigation is ignored here: a name without a leading slash is always pushed
        /// modally, whereas Prism honours that argument and otherwise pushes within a
        /// NavigationPage when there is one.
        /// </summary>
        public async Task NavigateAsync(string name, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            parameters = parameters ?? new NavigationParameters();
            var page = app.CreatePage(name.TrimStart('/'));
            var from = app.CurrentPage;
            (page.BindingContext as INavigatingAware)?.OnNavigatingTo(parameters);
            if (name.StartsWith("/") || app.MainPage == null)
            {
                while (app.MainPage?.Navigation.ModalStack.Count > 0)
                    await app.MainPage.Navigation.PopModalAsync(false);
                app.MainPage = page;
            }
            else
            {
                await app.MainPage.Navigation.PushModalAsync(page, animated);
            }
            (from?.BindingContext as INavigatedAware)?.OnNavigatedFrom(parameters);
            (page.BindingContext as INavigatedAware)?.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// This stub pops only modal pages and does nothing when none is open, where Prism would
        /// also go back within a NavigationPage.
        /// </summary>
        public async Task GoBackAsync(NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            parameters = parameters ?? new NavigationParameters();
            if (app.MainPage == null || app.MainPage.Navigation.ModalStack.Count == 0) return;
            var from = await app.MainPage.Navigation.PopModalAsync(animated);
            (from.BindingContext as INavigatedAware)?.OnNavigatedFrom(parameters);
            (app.CurrentPage.BindingContext as INavigatedAware)?.OnNavigatedTo(parameters);
        }
    }
}

// Stand-in for Prism.Unity.Forms' PrismApplication: RegisterTypes, then OnInitialized. Pages are made by
// the name they were registered under; view models by convention (Views.XPage -> ViewModels.XPageViewModel)
// or as registered, by Unity, with an INavigationService of their own and the IPageDialogService.
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Unity;
using Unity.Resolution;
using Xamarin.Forms;

namespace Prism.Unity
{
    public abstract class PrismApplication : Application, IContainerRegistry
    {
        readonly IUnityContainer container = new UnityContainer();
        readonly Dictionary<string, Type> pages = new Dictionary<string, Type>();
        readonly Dictionary<Type, Type> viewModels = new Dictionary<Type, Type>();

        protected PrismApplication(IPlatformInitializer initializer = null)
        {
            container.RegisterInstance<IPageDialogService>(new PageDialogService());
            // Each view model gets a service of its own, handed in when it is made.
            container.RegisterType<INavigationService, PageNavigationService>();
            initializer?.RegisterTypes(this);
            RegisterTypes(this);
            NavigationService = new PageNavigationService(this);
            OnInitialized();
        }

        protected INavigationService NavigationService { get; set; }

        /// <summary>The top modal page, else the main page.</summary>
        internal Page CurrentPage => MainPage?.Navigation.ModalStack.LastOrDefault() ?? MainPage;

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();

        public void RegisterForNavigation<TView>() where TView : Page
        {
            pages[typeof(TView).Name] = typeof(TView);
        }

        public void RegisterForNavigation<TView, TViewModel>() where TView : Page
        {
            RegisterForNavigation<TView>();
            viewModels[typeof(TView)] = typeof(TViewModel);
        }

        internal Page CreatePage(string name)
        {
            if (!pages.TryGetValue(name, out var type))
                throw new ArgumentException($"No page is registered for navigation as '{name}'.");
            return (Page)container.Resolve(type);
        }

        internal object CreateViewModel(Page page)
        {
            var viewType = page.GetType();
            if (!viewModels.TryGetValue(viewType, out var viewModelType))
            {
                var name = viewType.FullName.Replace(".Views.", ".ViewModels.") + "ViewModel";
                viewModelType = viewType.Assembly.GetType(name)
                    ?? throw new InvalidOperationException($"No view model {name} for {viewType.Name}.");
            }
            return container.Resolve(viewModelType, new DependencyOverride<INavigationService>(new PageNavigationService(this)));
        }
    }
}

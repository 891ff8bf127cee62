// Stand-in for Prism (Prism.Core / Prism.Forms): BindableBase, the commands and the view model locator,
// with the members the app calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>AutowireViewModel="True" gives the page its view model, made by the running PrismApplication.</summary>
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty = BindableProperty.CreateAttached(
            "AutowireViewModel", typeof(bool), typeof(ViewModelLocator), false, propertyChanged: OnAutowireViewModelChanged);

        public static bool GetAutowireViewModel(BindableObject bindable) => (bool)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool value) => bindable.SetValue(AutowireViewModelProperty, value);

        static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((bool)newValue && bindable is Page page && Application.Current is Unity.PrismApplication app)
                page.BindingContext = app.CreateViewModel(page);
        }
    }
}

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        readonly Action execute;

        /// <summary>
        /// Prism's DelegateCommand throws ArgumentNullException for a null action; this stub stores
        /// it, so the fault appears only on Execute.
        /// </summary>
        public DelegateCommand(Action execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Always true in this stub, and CanExecuteChanged is never raised; Prism's DelegateCommand
        /// can take a canExecute delegate and raise that event.
        /// </summary>
        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute();
    }

    public class DelegateCommand<T> : ICommand
    {
        readonly Action<T> execute;

        public DelegateCommand(Action<T> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => parameter == null || parameter is T;

        public void Execute(object parameter) => execute(parameter == null ? default(T) : (T)parameter);
    }
}

/*
 * Turns swipe notifications into events and command calls on a Frame. Each OnSwipe method first
 * raises its direction's event. It then stores the direction name as CommandParameter, and that
 * change re-runs the command's CanExecute check. The command runs only if that check allows it.
 * CanExecute is a cached flag, kept current by handlers on both bindable properties and on the
 * command's CanExecuteChanged event.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
namespace Synolin.Controls
{
    public class GestureFrame : Frame
    {
       
        public GestureFrame()
        {
            // Removes the Frame's corner rounding so the control is square by default.
            CornerRadius = 0;
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Plain auto-property, not bindable, so bindings are not told when it changes. It is
        /// overwritten whenever the command, its CanExecuteChanged event or the parameter changes.
        /// </summary>
        public bool CanExecute { get; set; }
        /// <summary>
        /// The change callback receives the old command, so OnCommandChanged can detach from it.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(
                "Command",
                typeof(ICommand),
                typeof(GestureFrame),
                default(ICommand),
                BindingMode.OneWay,
                null,
                (bo, o, n) => ((GestureFrame)bo).OnCommandChanged((ICommand)o));

        /// <summary>
        /// Each distinct new parameter value re-runs CanExecute. Setting an equal value raises no
        /// change, so the flag computed earlier is kept.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(
                "CommandParameter",
                typeof(object),
                typeof(GestureFrame),
                default(object),
                BindingMode.OneWay,
                null,
                propertyChanged: (bindable, oldvalue, newvalue) => ((GestureFrame)bindable).CommandCanExecuteChanged(bindable, EventArgs.Empty));

        /// <summary>
        /// Detaching first stops a replaced command from still writing CanExecute. The immediate
        /// evaluation sets the flag without waiting for the new command to raise its event.
        /// </summary>
        void OnCommandChanged(ICommand oldCommand)
        {
            if (oldCommand != null)
                oldCommand.CanExecuteChanged -= CommandCanExecuteChanged;
            if (Command != null)
            {
                Command.CanExecuteChanged += CommandCanExecuteChanged;
                CommandCanExecuteChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// With no command, CanExecute keeps whatever value it last had.
        /// </summary>
        void CommandCanExecuteChanged(object sender, EventArgs eventArgs)
        {
            var cmd = Command;
            if (cmd != null)
            {
                CanExecute = cmd.CanExecute(CommandParameter);
            }
        }

        public event EventHandler SwipeDown;
        public event EventHandler SwipeTop;
        public event EventHandler SwipeLeft;
        public event EventHandler SwipeRight;

        public void OnSwipeDown()
        {
            if (SwipeDown != null)
            {
                // Subscribers are notified with null event args, and before the CanExecute check,
                // so they run even when the command is blocked.
                SwipeDown(this, null);
            }
            // Setting the direction first re-evaluates CanExecute with it, so that result gates
            // this swipe.
            CommandParameter = "Down";
            if (CanExecute)
            {
                Command?.Execute(CommandParameter);
            }
        }

        /// <summary>
        /// Same sequence as OnSwipeDown, with the parameter "Top".
        /// </summary>
        public void OnSwipeTop()
        {
            if (SwipeTop != null)
            {
                SwipeTop(this, null);
            }
            CommandParameter = "Top";
            if (CanExecute)
            {
                Command?.Execute(CommandParameter);
            }
        }

        /// <summary>
        /// Same sequence, with the parameter "Left".
        /// </summary>
        public void OnSwipeLeft()
        {
            if (SwipeLeft != null)
            {
                SwipeLeft(this, null);
            }
            CommandParameter = "Left";
            if (CanExecute)
            {
                Command?.Execute(CommandParameter);
            }
        }

        /// <summary>
        /// Same sequence, with the parameter "Right".
        /// </summary>
        public void OnSwipeRight()
        {
            if (SwipeRight != null)
            {
                SwipeRight(this, null);
            }
            CommandParameter = "Right";
            if (CanExecute)
            {
                Command?.Execute(CommandParameter);
            }
        }
    }
}

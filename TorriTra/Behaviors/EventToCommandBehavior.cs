/*
 * Connects a view's event to an ICommand by reflection. On attach it finds the event named by
 * EventName on the view's runtime type, builds a delegate of that event's handler type over the
 * private OnEvent, and subscribes it. On detach it removes that same delegate. EventName is read
 * only when attaching, so it must be set before the behaviour is added.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace TorriTra.Behaviors
{
    /// <summary>
    /// Runs Command with the event's args whenever the named event of the element fires. The
    /// behaviour follows the element's BindingContext, so Command binds to its view model.
    /// </summary>
    public class EventToCommandBehavior : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        private View _associatedObject;
        /// <summary>
        /// Kept so that detaching removes the exact delegate that was added; a newly built delegate
        /// would not match it.
        /// </summary>
        private Delegate _eventHandler;

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            _associatedObject = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;

            // For a name with no public event, GetRuntimeEvent returns null, and the next line
            // then throws.
            var eventInfo = bindable.GetType().GetRuntimeEvent(EventName);
            // The delegate binds because handlers whose args derive from EventArgs accept
            // OnEvent's (object, EventArgs) signature. For example, ItemAppearing with
            // ItemVisibilityEventArgs reaches AnnouncementViewModel.ItemAppearCommand, which casts
            // the args back.
            _eventHandler = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, _eventHandler);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            bindable.GetType().GetRuntimeEvent(EventName).RemoveEventHandler(bindable, _eventHandler);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            _associatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = _associatedObject.BindingContext;
        }

        private void OnEvent(object sender, EventArgs eventArgs)
        {
            // The same event args go to both CanExecute and Execute; when CanExecute is false, the
            // event is dropped.
            if (Command != null && Command.CanExecute(eventArgs))
                Command.Execute(eventArgs);
        }
    }
}

// Stand-in for Xamarin.Forms.BehaviorsPack's EventToCommandBehavior: when the event named EventName of the
// element it is attached to fires, Command runs with the event's arguments (if it can execute). The behavior
// takes the element's BindingContext, so its bindings resolve against the element's view model.
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.Forms.BehaviorsPack
{
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        VisualElement associatedObject;
        EventInfo eventInfo;
        Delegate handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            associatedObject = bindable;
            if (bindable.BindingContext != null)
                BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnElementBindingContextChanged;

            eventInfo = bindable.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"EventToCommandBehavior: cannot find an event named '{EventName}' on {bindable.GetType().Name}.");
            var invoke = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            handler = invoke.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, handler);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            eventInfo?.RemoveEventHandler(bindable, handler);
            bindable.BindingContextChanged -= OnElementBindingContextChanged;
            associatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        void OnElementBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = associatedObject.BindingContext;
        }

        void OnEvent(object sender, EventArgs eventArgs)
        {
            var command = Command;
            if (command != null && command.CanExecute(eventArgs))
                command.Execute(eventArgs);
        }
    }
}

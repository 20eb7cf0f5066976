// Stand-in for Xamarin.CommunityToolkit.Effects: TouchEffect.Command runs on a tap (through a TapGestureRecognizer); the visual effects only store their values.
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    public static class TouchEffect
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.CreateAttached(
            "Command", typeof(ICommand), typeof(TouchEffect), null,
            propertyChanged: (bindable, oldValue, newValue) => Sync(bindable));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.CreateAttached(
            "CommandParameter", typeof(object), typeof(TouchEffect), null,
            propertyChanged: (bindable, oldValue, newValue) => Sync(bindable));

        /// <summary>
        /// Stored only: this stub plays no native press animation, unlike the toolkit's
        /// TouchEffect.
        /// </summary>
        public static readonly BindableProperty NativeAnimationProperty =
            BindableProperty.CreateAttached("NativeAnimation", typeof(bool), typeof(TouchEffect), false);

        private static readonly BindableProperty RecognizerProperty =
            BindableProperty.CreateAttached("Recognizer", typeof(TapGestureRecognizer), typeof(TouchEffect), null);

        public static ICommand GetCommand(BindableObject bindable) => (ICommand)bindable.GetValue(CommandProperty);

        public static void SetCommand(BindableObject bindable, ICommand value) => bindable.SetValue(CommandProperty, value);

        public static object GetCommandParameter(BindableObject bindable) => bindable.GetValue(CommandParameterProperty);

        public static void SetCommandParameter(BindableObject bindable, object value) => bindable.SetValue(CommandParameterProperty, value);

        public static bool GetNativeAnimation(BindableObject bindable) => (bool)bindable.GetValue(NativeAnimationProperty);

        public static void SetNativeAnimation(BindableObject bindable, bool value) => bindable.SetValue(NativeAnimationProperty, value);

        /// <summary>
        /// The toolkit runs the command through a platform effect, while this stub puts a
        /// TapGestureRecognizer into the view's GestureRecognizers, where other code can see it,
        /// and keeps it there once added.
        /// </summary>
        private static void Sync(BindableObject bindable)
        {
            if (!(bindable is View view))
            {
                return;
            }

            var recognizer = (TapGestureRecognizer)view.GetValue(RecognizerProperty);
            if (recognizer == null)
            {
                if (GetCommand(view) == null)
                {
                    return;
                }

                recognizer = new TapGestureRecognizer();
                view.SetValue(RecognizerProperty, recognizer);
                view.GestureRecognizers.Add(recognizer);
            }

            recognizer.Command = GetCommand(view);
            recognizer.CommandParameter = GetCommandParameter(view);
        }
    }

    public static class IconTintColorEffect
    {
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.CreateAttached("TintColor", typeof(Color), typeof(IconTintColorEffect), Color.Default);

        public static Color GetTintColor(BindableObject bindable) => (Color)bindable.GetValue(TintColorProperty);

        public static void SetTintColor(BindableObject bindable, Color value) => bindable.SetValue(TintColorProperty, value);
    }

    public static class CornerRadiusEffect
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.CreateAttached("CornerRadius", typeof(CornerRadius), typeof(CornerRadiusEffect), default(CornerRadius));

        public static CornerRadius GetCornerRadius(BindableObject bindable) => (CornerRadius)bindable.GetValue(CornerRadiusProperty);

        public static void SetCornerRadius(BindableObject bindable, CornerRadius value) => bindable.SetValue(CornerRadiusProperty, value);
    }
}

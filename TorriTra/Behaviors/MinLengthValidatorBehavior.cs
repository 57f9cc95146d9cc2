/*
 * Colors an Entry's text red while it is shorter than MinLength and default once it is long
 * enough, rechecking on every TextChanged event between attach and detach.
 */
using Xamarin.Forms;

namespace TorriTra.Behaviors
{
    internal class MinLengthValidatorBehavior : Behavior<Entry>
    {
        public static readonly BindableProperty MinLengthProperty = BindableProperty.Create(nameof(MinLength), typeof(int), typeof(MinLengthValidatorBehavior), 0, BindingMode.OneWay);

        public int MinLength
        {
            get => (int)GetValue(MinLengthProperty);
            set => SetValue(MinLengthProperty, value);
        }
        protected override void OnAttachedTo(Entry bindable)
        {
            bindable.TextChanged += HandleTextChanged;
            base.OnAttachedTo(bindable);
        }


        private void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            // A MinLength of 0 does not mean no minimum: at least two characters are needed, so a
            // one-character entry shows red.
            if (MinLength == 0)
            {
                var isValid = e.NewTextValue.Length > 1;
                ((Entry)sender).TextColor = isValid ? Color.Default : Color.Red;
            }
            else
            {
                // For example, with MinLength 3, 'ab' shows red and 'abc' shows in the default
                // color.
                var isValid = e.NewTextValue.Length >= MinLength;
                ((Entry)sender).TextColor = isValid ? Color.Default : Color.Red;
            }
        }



        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= HandleTextChanged;
            base.OnDetachingFrom(bindable);
        }
    }
}

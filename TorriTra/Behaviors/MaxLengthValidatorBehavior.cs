/*
 * Caps an Entry's text at MaxLength characters: it subscribes to TextChanged on attach,
 * unsubscribes on detach, and cuts longer input back to its first MaxLength characters.
 */
using Xamarin.Forms;

namespace TorriTra.Behaviors
{
    public class MaxLengthValidatorBehavior:Behavior<Entry>
    {
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create("MaxLength", typeof(int), typeof(MaxLengthValidatorBehavior), 0, BindingMode.OneWay);
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }
        protected override void OnAttachedTo(Entry bindable)
        {
            bindable.TextChanged += bindable_TextChanged;
        }

        private void bindable_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Setting Text raises TextChanged again. With MaxLength 5, 'abcdefg' becomes 'abcde';
            // with the default 0, every change empties the field.
            if (e.NewTextValue.Length >= MaxLength)
            {
                ((Entry)sender).Text = e.NewTextValue.Substring(0, MaxLength);
            }
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= bindable_TextChanged;
        }
    }
}

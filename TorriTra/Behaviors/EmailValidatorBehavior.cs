using TorriTra.Utils;
using Xamarin.Forms;

namespace TorriTra.Behaviors
{
    /// <summary>
    /// Only recolours the text: red while the address is not a valid e-mail. It never blocks
    /// input; ProfileUpdate_Clicked makes the real check.
    /// </summary>
    public class EmailValidatorBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry bindable)
        {
            bindable.TextChanged += HandleTextChanged;
            base.OnAttachedTo(bindable);
        }

        private void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            ((Entry)sender).TextColor = e.NewTextValue.MailValidation() ? Color.Default : Color.Red;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= HandleTextChanged;
            base.OnDetachingFrom(bindable);
        }
    }
}

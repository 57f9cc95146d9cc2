/*
 * A plain Entry subclass that declares no members of its own.
 */
using Xamarin.Forms;

namespace TorriTra.CustomControls
{
    public class CustomEntry : Entry
    {
    }
}

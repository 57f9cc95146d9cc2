/*
 * Code-behind for the main page, building its XAML-defined interface when constructed.
 */
using System.ComponentModel;

namespace TorriTra
{
	[DesignTimeVisible(false)]
	public partial class MainPage
	{
		public MainPage()
		{
			InitializeComponent();
		}
	}
}

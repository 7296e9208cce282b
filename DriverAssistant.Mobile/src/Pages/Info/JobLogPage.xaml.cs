/*
 * Displays the entries of an injected job log in reverse order, binding the page to itself so its
 * markup can read Logs.
 */
using System.Collections.Generic;
using System.Linq;
using DriverAssistant.Mobile.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Info {
	[XamlCompilation( XamlCompilationOptions.Compile )]
	public partial class JobLogPage : ContentPage{
		public IEnumerable<string> Logs { get; set; }

		public JobLogPage(IJobLog jobLog){
			InitializeComponent();
			// Reversed so the last entry in jobLog.Logs is shown first.
			Logs = jobLog.Logs.Reverse();

			BindingContext = this;
		}
	}
}

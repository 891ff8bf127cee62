/*
 * Card that, when tapped, asks a platform service to open the bound YoutubeVideo by its Id.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Synolin.Dependencies;
using Synolin.Models;

namespace Synolin.Controls {
	public partial class YoutubeCard : ContentView {


		IYoutubeHelper ytHelper;
		public YoutubeCard() {
			InitializeComponent();
			// The service is resolved once here and reused for every tap on this card.
			ytHelper = DependencyService.Get<IYoutubeHelper>();
		}

		protected override void OnBindingContextChanged() {
			base.OnBindingContextChanged();
		}

		void OnCardTapped(object sender, EventArgs e) {
			// we know we are setting a YoutubeVideo is the context
			var video = BindingContext as YoutubeVideo;
			ytHelper.OpenYoutube(video.Id);
		}
	}
}

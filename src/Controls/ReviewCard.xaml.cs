/*
 * Card for one review that shows an edit button only for the user's own review. When that button
 * is tapped, it navigates to the rating page with the card's BindingContext passed as "review".
 * The navigation service comes in through a bindable property, and without it the tap does
 * nothing.
 */
using System;
using Synolin.Models;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Synolin.Controls {
	public partial class ReviewCard : ContentView {

		public static readonly BindableProperty NavigationServiceProperty = BindableProperty.CreateAttached("NavigationService", typeof(INavigationService), typeof(ReviewCard), null, BindingMode.OneWay);
		public INavigationService NavigationService {
			get {
				return (INavigationService)GetValue(NavigationServiceProperty);
			}
			set {
				SetValue(NavigationServiceProperty, value);
			}
		}

		public static readonly BindableProperty IsMyReviewProperty = BindableProperty.CreateAttached("IsMyReview", typeof(bool), typeof(ReviewCard), false, BindingMode.OneWay, propertyChanged: OnIsMyReviewChanged);
		public bool IsMyReview {
			get {
				return (bool)GetValue(IsMyReviewProperty);
			}
			set {
				SetValue(IsMyReviewProperty, value);
			}
		}

		/// <summary>
		/// The callback runs only on a change, so the default false is never applied by it. The
		/// edit button keeps its XAML visibility until IsMyReview changes.
		/// </summary>
		private static void OnIsMyReviewChanged(BindableObject bindable, object oldValue, object newValue) {
			(bindable as ReviewCard).UpdateEditVisibility();
		}

		/// <summary>
		/// Makes the edit button visible only while IsMyReview is true.
		/// </summary>
		private void UpdateEditVisibility() {
			btnEdit.IsVisible = IsMyReview;
		}

		public ReviewCard() {
			InitializeComponent();
		}

		public ReviewCard(bool isMyReview) {
			InitializeComponent();
			// Set after InitializeComponent, because the callback touches btnEdit, which exists
			// only once the XAML is loaded.
			IsMyReview = isMyReview;
		}

		void EditTapped(System.Object sender, System.EventArgs e) {
			if (NavigationService == null) {
				return;
			}
			NavigationParameters navParams = new NavigationParameters();
			// The bound object is passed through unchanged under the key "review".
			navParams.Add("review", BindingContext);
			// The returned task is not awaited, so the handler returns before navigation
			// completes.
			NavigationService.NavigateAsync(Constants.Pages.AddRating, navParams, true, true);
		}
	}
}

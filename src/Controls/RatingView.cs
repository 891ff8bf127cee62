/*
 * Builds a fresh StackLayout and swaps it in as Content whenever any of its four bindable
 * properties changes, so bindings that arrive one by one cause one rebuild each. The first row is
 * either an add button or the user's own editable ReviewCard. One read-only card per entry in
 * Reviews follows it.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Synolin.Models;
using Prism.Navigation;
using Xamarin.Forms;

namespace Synolin.Controls
{
    /// <summary>
    /// The store's reviews as ReviewCards. The user's own review comes first and can be edited; without
    /// one, an add button runs AddCommand.
    /// </summary>
    public class RatingView : ContentView
    {
        public static readonly BindableProperty NavigationServiceProperty = BindableProperty.Create(nameof(NavigationService), typeof(INavigationService), typeof(RatingView), null,
            propertyChanged: OnChanged);
        public static readonly BindableProperty MyReviewProperty = BindableProperty.Create(nameof(MyReview), typeof(Review), typeof(RatingView), null,
            propertyChanged: OnChanged);
        public static readonly BindableProperty ReviewsProperty = BindableProperty.Create(nameof(Reviews), typeof(IEnumerable<Review>), typeof(RatingView), null,
            propertyChanged: OnChanged);
        public static readonly BindableProperty AddCommandProperty = BindableProperty.Create(nameof(AddCommand), typeof(ICommand), typeof(RatingView), null,
            propertyChanged: OnChanged);

        public INavigationService NavigationService
        {
            get { return (INavigationService)GetValue(NavigationServiceProperty); }
            set { SetValue(NavigationServiceProperty, value); }
        }

        public Review MyReview
        {
            get { return (Review)GetValue(MyReviewProperty); }
            set { SetValue(MyReviewProperty, value); }
        }

        public IEnumerable<Review> Reviews
        {
            get { return (IEnumerable<Review>)GetValue(ReviewsProperty); }
            set { SetValue(ReviewsProperty, value); }
        }

        public ICommand AddCommand
        {
            get { return (ICommand)GetValue(AddCommandProperty); }
            set { SetValue(AddCommandProperty, value); }
        }

        /// <summary>
        /// AddCommand is copied into the button at build time, which is why a change to it also has
        /// to trigger a rebuild.
        /// </summary>
        static void OnChanged(BindableObject bindable, object oldValue, object newValue) => ((RatingView)bindable).Update();

        void Update()
        {
            var list = new StackLayout { Spacing = 12 };
            if (MyReview == null)
            {
                // The resource is read on every rebuild. A missing "ReviewButtonBackground" key
                // makes the dictionary indexer throw, and the value stored under it must be a
                // Color.
                list.Children.Add(new CustomButton
                {
                    Text = "Add Review",
                    Command = AddCommand,
                    TextColor = Color.White,
                    BackgroundColor = (Color)Application.Current.Resources["ReviewButtonBackground"]
                });
            }
            else
            {
                // Only this card gets NavigationService; the other cards are built without one.
                list.Children.Add(new ReviewCard(true) { BindingContext = MyReview, NavigationService = NavigationService });
            }
            // Nothing removes MyReview from Reviews, so a review present in both is shown twice; a
            // null Reviews shows just the first row.
            foreach (var review in Reviews ?? new Review[0])
            {
                list.Children.Add(new ReviewCard { BindingContext = review });
            }
            Content = list;
        }
    }
}

/*
 * Shows five buttons as a rating input whose value is exposed through the two-way bindable Rating
 * property. A button click and a Rating change from a binding both reach OnButtonClicked. It
 * stores the rating and restyles the buttons: the chosen button and those before it take their own
 * positional style, and the rest take one shared style.
 */
#region

using System;
using System.Collections.Generic;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace Synolin.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RatingBarView : ContentView
    {
		/// <summary>
		/// Defaults to 0. OnRatingChanged runs after each change, so bound values and clicks share
		/// one styling path.
		/// </summary>
		public static BindableProperty RatingProperty = BindableProperty.Create(nameof(Rating), typeof(int), typeof(RatingBarView), 0, BindingMode.TwoWay, null, OnRatingChanged);

		public int Rating
		{
			get { return (int)GetValue(RatingProperty); }
			set { SetValue(RatingProperty, value); }
		}

		/// <summary>
		/// A positive rating is mapped to the button at index Rating - 1, so Rating 3 restyles
		/// through ButtonList[2]. Zero or below leaves the current styles unchanged.
		/// </summary>
		static void OnRatingChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var ratingBarView = bindable as RatingBarView;
			ratingBarView.Rating = (int)newValue;

			if (ratingBarView.Rating > 0)
				ratingBarView.OnButtonClicked(ratingBarView.ButtonList[ratingBarView.Rating - 1], EventArgs.Empty);
		}

        IList<Button> ButtonList;

        /// <summary>
        /// Indexes 0 to 4 are the positional selected styles, and index 5 is the shared style for
        /// buttons past the rating. Field initializers run before the constructor, so these
        /// resource keys must already be in Application.Current.Resources when the control is
        /// created.
        /// </summary>
        IList<Style> StyleList = new List<Style>() {
            (Style)Application.Current.Resources["RatingButton1"],
            (Style)Application.Current.Resources["RatingButton2"],
            (Style)Application.Current.Resources["RatingButton3"],
            (Style)Application.Current.Resources["RatingButton4"],
            (Style)Application.Current.Resources["RatingButton5"],
            (Style)Application.Current.Resources["RatingButton"]
        };

        public RatingBarView()
        {
            // The named buttons only exist after InitializeComponent, so FindByName must come
            // after it.
            InitializeComponent();

            // List position defines the rating: the button at index i stands for rating i + 1.
            ButtonList = new List<Button>() {
                this.FindByName<Button>("btnRating1"),
                this.FindByName<Button>("btnRating2"),
                this.FindByName<Button>("btnRating3"),
                this.FindByName<Button>("btnRating4"),
                this.FindByName<Button>("btnRating5")
            };

            for (int i = 0; i < ButtonList.Count; i++)
            {
                ButtonList[i].Clicked += OnButtonClicked;
            }
        }

        /// <summary>
        /// Clicking the third button sets Rating 3. Buttons 0 to 2 get styles 0 to 2, and buttons 3
        /// and 4 get style 5.
        /// </summary>
        void OnButtonClicked(object sender, EventArgs e)
        {
            if (sender.Equals(ButtonList[0]))
            {
				// Assigning Rating re-enters OnRatingChanged only when the value actually changes.
				// When this is reached from that callback, the value is already equal, so the
				// chain stops.
				Rating = 1;
                ButtonList[0].Style = StyleList[0];
                for (int i = 1; i < ButtonList.Count; i++)
                {
                    ButtonList[i].Style = StyleList[5];
                }
            }
            else if (sender.Equals(ButtonList[1]))
            {
				Rating = 2;
                ButtonList[1].Style = StyleList[1];
                for (int i = 0; i < 1; i++)
                {
                    ButtonList[i].Style = StyleList[i];
                }
                for (int i = 2; i < ButtonList.Count; i++)
                {
                    ButtonList[i].Style = StyleList[5];
                }
            }
            else if (sender.Equals(ButtonList[2]))
            {
				Rating = 3;
                ButtonList[2].Style = StyleList[2];
                for (int i = 0; i < 2; i++)
                {
                    ButtonList[i].Style = StyleList[i];
                }
                for (int i = 3; i < ButtonList.Count; i++)
                {
                    ButtonList[i].Style = StyleList[5];
                }
            }
            else if (sender.Equals(ButtonList[3]))
            {
				Rating = 4;
                ButtonList[3].Style = StyleList[3];
                for (int i = 0; i < 3; i++)
                {
                    ButtonList[i].Style = StyleList[i];
                }
                for (int i = 4; i < ButtonList.Count; i++)
                {
                    ButtonList[i].Style = StyleList[5];
                }
            }
            else if (sender.Equals(ButtonList[4]))
            {
				Rating = 5;
                ButtonList[4].Style = StyleList[4];
                // The fifth button has no buttons after it, so no unselected styling loop follows.
                for (int i = 0; i < 4; i++)
                {
                    ButtonList[i].Style = StyleList[i];
                }
            }
        }
    }
}

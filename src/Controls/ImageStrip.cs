/*
 * Rebuilds a horizontally scrolling row of 90-point square thumbnails each time ImageSources is
 * replaced. Every thumbnail gets a tap handler that carries its zero-based index as a string. A
 * tap goes to OnImageTapped, which checks NavigationService only at that moment, so the service
 * may be bound before or after the sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Synolin.Constants;
using FFImageLoading.Forms;
using Prism.Navigation;
using Xamarin.Forms;

namespace Synolin.Controls
{
    /// <summary>
    /// A horizontal row of images. A tapped image opens the gallery at it through NavigationService;
    /// without one, ImageSelected is raised with its index.
    /// </summary>
    public class ImageStrip : ContentView
    {
        public static readonly BindableProperty NavigationServiceProperty = BindableProperty.Create(nameof(NavigationService), typeof(INavigationService), typeof(ImageStrip), null);

        /// <summary>
        /// Only assigning a different collection rebuilds the row; adding items to the one already
        /// set changes nothing on screen.
        /// </summary>
        public static readonly BindableProperty ImageSourcesProperty = BindableProperty.Create(nameof(ImageSources), typeof(IEnumerable<string>), typeof(ImageStrip), null,
            propertyChanged: (bindable, oldValue, newValue) => ((ImageStrip)bindable).UpdateImages());

        public INavigationService NavigationService
        {
            get { return (INavigationService)GetValue(NavigationServiceProperty); }
            set { SetValue(NavigationServiceProperty, value); }
        }

        public IEnumerable<string> ImageSources
        {
            get { return (IEnumerable<string>)GetValue(ImageSourcesProperty); }
            set { SetValue(ImageSourcesProperty, value); }
        }

        public event EventHandler<ImageSelectedEventArgs> ImageSelected;

        readonly StackLayout images = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 6 };

        public ImageStrip()
        {
            Content = new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = images };
        }

        void UpdateImages()
        {
            images.Children.Clear();
            // The sources are copied once, so the loop counts and indexes a fixed list; null gives
            // an empty row.
            var sources = ImageSources?.ToList() ?? new List<string>();
            for (int i = 0; i < sources.Count; i++)
            {
                var image = new CachedImage { Source = sources[i], WidthRequest = 90, HeightRequest = 90, Aspect = Aspect.AspectFill };
                // Captured on each pass, so the third image sends "2" rather than the loop's final
                // value.
                var position = i.ToString();
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => OnImageTapped(position);
                image.GestureRecognizers.Add(tap);
                images.Children.Add(image);
            }
        }

        void OnImageTapped(string position)
        {
            if (NavigationService == null)
            {
                ImageSelected?.Invoke(this, new ImageSelectedEventArgs { SelectedIndex = position });
                return;
            }
            // The gallery receives the sources as they were bound, not the copied list, under the
            // keys "images" and "position".
            var navParams = new NavigationParameters();
            navParams.Add("images", ImageSources);
            navParams.Add("position", position);
            NavigationService.NavigateAsync(Pages.ImageGallery, navParams);
        }
    }
}

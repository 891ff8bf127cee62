/*
 * Styles an image on a Frame as a button with an active and an inactive look. Four color
 * properties hold the two schemes. Only a change to IsActive reapplies them, through
 * UpdateButtonStyle, which sets the Frame background and the image tint. ImageSource is a string
 * passed on to the inner image. Size sets both the width and height requests, so the button is
 * square. The constructor loads the colors from application resources and then applies the active
 * style.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Transformations;

namespace Synolin.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageButton : Frame
    {
        /// <summary>
        /// The four color properties have no change callbacks. Changing one does not restyle the
        /// button until IsActive changes or UpdateButtonStyle runs.
        /// </summary>
        public Color ActiveBackgroundColor
        {
            get => (Color)GetValue(ActiveBackgroundColorProperty);
            set => SetValue(ActiveBackgroundColorProperty, value);
        }

        public Color InActiveBackgroundColor
        {
            get => (Color)GetValue(InActiveBackgroundColorProperty);
            set => SetValue(InActiveBackgroundColorProperty, value);
        }

        public Color ActiveForegroundColor
        {
            get => (Color)GetValue(ActiveForegroundColorProperty);
            set => SetValue(ActiveForegroundColorProperty, value);
        }

        public Color InActiveForegroundColor
        {
            get => (Color)GetValue(InActiveForegroundColorProperty);
            set => SetValue(InActiveForegroundColorProperty, value);
        }

        public bool IsActive
        {
            get => (bool)this.GetValue(IsActiveProperty);
            set => this.SetValue(IsActiveProperty, value);
        }

        static void OnIsActiveChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as ImageButton).UpdateButtonStyle();
        }

        void UpdateButtonStyle()
        {
            if (IsActive)
            {
                // The active background is set only on iOS. Elsewhere the background keeps its
                // last value, for example InActiveBackgroundColor after a switch from inactive to
                // active.
                if (Device.RuntimePlatform.Equals("iOS"))
                {
                    BackgroundColor = ActiveBackgroundColor;
                }
                image.TintColor = ActiveForegroundColor;
            }
            else
            {
                 BackgroundColor = InActiveBackgroundColor;
                image.TintColor = InActiveForegroundColor;
            }
        }

        public string ImageSource
        {
            get => (string)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        /// <summary>
        /// A null new value is ignored, so the image keeps its previous source.
        /// </summary>
        static void OnImageSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ImageButton ib = bindable as ImageButton;
            if (newValue != null)
            {
                ib.image.Source = ib.ImageSource;
            }
        }

        public int Size
        {
            get => (int)GetValue(SizeProperty);
            set => SetValue(SizeProperty, value);
        }

        static void OnSizeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ImageButton ib = bindable as ImageButton;
            // The int value is boxed and is never null, so both requests are always set. For
            // example, Size 40 gives a 40 by 40 request.
            if (newValue != null)
            {
                ib.HeightRequest = ib.Size;
                ib.WidthRequest = ib.Size;
            }
        }

        public ImageButton()
        {
            InitializeComponent();
            HasShadow = false;
            // Each of these resource keys must be present and hold a Color, or the lookup and cast
            // fail and construction fails.
            ActiveBackgroundColor = (Color)Application.Current.Resources["ColorPrimary"];
            ActiveForegroundColor = (Color)Application.Current.Resources["ColorWhite"];
            InActiveBackgroundColor = (Color)Application.Current.Resources["ColorGray"];
            InActiveForegroundColor = (Color)Application.Current.Resources["ColorPrimary"];
            // The default value is false, so this assignment counts as a change and already
            // triggers UpdateButtonStyle. It comes after the colors so that update sees them.
            IsActive = true;
            // Applies the style again directly. Unlike the IsActive assignment, this call does not
            // depend on whether the value changed.
            UpdateButtonStyle();
        }


        public static readonly BindableProperty ActiveBackgroundColorProperty
            = BindableProperty.CreateAttached("ActiveBackgroundColor", typeof(Color), typeof(ImageButton), new Color());

        public static readonly BindableProperty InActiveBackgroundColorProperty
            = BindableProperty.CreateAttached("InActiveBackgroundColor", typeof(Color), typeof(ImageButton), new Color());

        public static readonly BindableProperty ActiveForegroundColorProperty
            = BindableProperty.CreateAttached("ActiveForegroundColor", typeof(Color), typeof(ImageButton), new Color());

        public static readonly BindableProperty InActiveForegroundColorProperty
            = BindableProperty.CreateAttached("InActiveForegroundColor", typeof(Color), typeof(ImageButton), new Color());

        public static readonly BindableProperty IsActiveProperty
            = BindableProperty.CreateAttached("IsActive", typeof(bool), typeof(ImageButton), false, propertyChanged: OnIsActiveChanged);

        public static readonly BindableProperty ImageSourceProperty
            = BindableProperty.CreateAttached("ImageSource", typeof(string), typeof(ImageButton), null, propertyChanged: OnImageSourceChanged);

        /// <summary>
        /// Default 0 raises no change, so width and height requests stay unset until Size is given.
        /// </summary>
        public static readonly BindableProperty SizeProperty
            = BindableProperty.CreateAttached("Size", typeof(int), typeof(ImageButton), 0, propertyChanged: OnSizeChanged);
    }


}

/*
 * Subclasses of Xamarin.Forms controls that set shared looks and behaviour in their constructors
 * or in bindable-property change callbacks. The label, button and entry take their font from a
 * resource key. The entry also turns its own return-key setting into the platform ReturnType and
 * moves focus on Completed. The list view clears every selection it gets, and the cached image
 * rebuilds its transformation list whenever its tint changes.
 */
using System.Collections.Generic;
using Synolin.Constants;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace Synolin.Controls
{
    /// <summary>
    /// Label in the app's font.
    /// </summary>
    public class CustomLabel : Label
    {
        public CustomLabel()
        {
            SetDynamicResource(FontFamilyProperty, "GalanoRegular");
        }
    }

    /// <summary>
    /// Button in the app's font.
    /// </summary>
    public class CustomButton : Button
    {
        public CustomButton()
        {
            SetDynamicResource(FontFamilyProperty, "GalanoRegular");
        }
    }

    /// <summary>
    /// Entry whose return key is set by ReturnKeyType; on Completed, NextElement takes the focus.
    /// </summary>
    public class CustomEntry : Entry
    {
        /// <summary>
        /// Change callbacks fire only when the value differs, so the default Done never reaches
        /// this one; the constructor sets ReturnType itself to cover that case.
        /// </summary>
        public static readonly BindableProperty ReturnKeyTypeProperty = BindableProperty.Create(nameof(ReturnKeyType), typeof(ReturnKeyType), typeof(CustomEntry), ReturnKeyType.Done,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntry)bindable).ReturnType = ToReturnType((ReturnKeyType)newValue));

        public static readonly BindableProperty NextElementProperty = BindableProperty.Create(nameof(NextElement), typeof(View), typeof(CustomEntry), null);

        public ReturnKeyType ReturnKeyType
        {
            get { return (ReturnKeyType)GetValue(ReturnKeyTypeProperty); }
            set { SetValue(ReturnKeyTypeProperty, value); }
        }

        public View NextElement
        {
            get { return (View)GetValue(NextElementProperty); }
            set { SetValue(NextElementProperty, value); }
        }

        public CustomEntry()
        {
            SetDynamicResource(FontFamilyProperty, "GalanoRegular");
            ReturnType = ToReturnType(ReturnKeyType);
            // With NextElement left null, pressing return only raises Completed.
            Completed += (sender, e) => NextElement?.Focus();
        }

        /// <summary>
        /// Done, and any value outside the four listed cases, maps to ReturnType.Done.
        /// </summary>
        static ReturnType ToReturnType(ReturnKeyType type)
        {
            switch (type)
            {
                case ReturnKeyType.Go: return ReturnType.Go;
                case ReturnKeyType.Next: return ReturnType.Next;
                case ReturnKeyType.Send: return ReturnType.Send;
                case ReturnKeyType.Search: return ReturnType.Search;
                default: return ReturnType.Done;
            }
        }
    }

    /// <summary>
    /// ListView that shows no selection: a tapped row is deselected at once.
    /// </summary>
    public class ExtendedListView : ListView
    {
        public ExtendedListView()
        {
            // Clearing the selection raises ItemSelected again with a null item. Setting null once
            // more is no change, so the loop stops there, but other handlers see both calls.
            ItemSelected += (sender, e) => SelectedItem = null;
        }
    }

    /// <summary>
    /// Cached image painted in TintColor.
    /// </summary>
    public class TintedCachedImage : CachedImage
    {
        /// <summary>
        /// Each change replaces the whole Transformations list with one tint, dropping any other
        /// transformation; until TintColor is set, no tint is applied.
        /// </summary>
        public static readonly BindableProperty TintColorProperty = BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(TintedCachedImage), Color.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((TintedCachedImage)bindable).Transformations = new List<ITransformation>
            {
                new TintTransformation { HexColor = ((Color)newValue).ToHex(), EnableSolidColor = true }
            });

        public Color TintColor
        {
            get { return (Color)GetValue(TintColorProperty); }
            set { SetValue(TintColorProperty, value); }
        }
    }
}

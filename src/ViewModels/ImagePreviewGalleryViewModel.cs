/*
 * Backs a full-screen image gallery. It takes the image list and starting index from navigation
 * and tracks the shown index in Position. An overlay toggles on tap. ImageSelectedCommand receives
 * an index as a string and moves Position to it.
 */
using System;
using System.Collections.Generic;

using Synolin.Constants;
using Synolin.Models;
using Synolin.Views;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace Synolin.ViewModels
{
	public class ImagePreviewGalleryViewModel : BaseViewModel, INavigationAware
	{
        #region Members
        /// <summary>
        /// Index into ImageSources of the image on show, set from navigation and from
        /// ImageSelected.
        /// </summary>
        private int position;
        private bool isOverlayVisible;
        private IEnumerable<string> imageSources;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Synolin.ViewModels.ImagePreviewGalleryViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>
        /// <param name="dialogService">Dialog service.</param>
        public ImagePreviewGalleryViewModel(INavigationService navigationService, IPageDialogService dialogService)
		{
			NavigationService = navigationService;
			DialogService = dialogService;

            ToggleOverlayCommand = new DelegateCommand(ToggleOverlay);
            ImageSelectedCommand = new DelegateCommand<string>(ImageSelected);

            // The overlay starts visible, and each ToggleOverlay call flips it.
            IsOverlayVisible = true;
		}
        #endregion

        #region Commands
        public DelegateCommand ToggleOverlayCommand { get; }
        public DelegateCommand<string> ImageSelectedCommand { get; }
        #endregion

        #region Data Members
        public int Position
        {
            get => position;
            set { SetProperty(ref position, value); }
        }

        public bool IsOverlayVisible
        {
            get => isOverlayVisible;
            set { SetProperty(ref isOverlayVisible, value); }
        }

        public IEnumerable<string> ImageSources
        {
            get => imageSources;
            set { SetProperty(ref imageSources, value); }
        }
        #endregion

        #region Private Methods
        private void ToggleOverlay()
        {
            IsOverlayVisible = !IsOverlayVisible;
        }

        /// <summary>
        /// Convert.ToInt32 turns "2" into 2 and a null string into 0; non-numeric text throws
        /// FormatException.
        /// </summary>
        private void ImageSelected(string selectedIndex)
        {
            Position = Convert.ToInt32(selectedIndex);
        }
        #endregion

        #region Overrides

        public void OnNavigatedFrom(NavigationParameters parameters)
        { }

        public void OnNavigatedTo(NavigationParameters parameters)
        { }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("images"))
            {
                // The as cast gives null if the value is not an IEnumerable<string>.
                ImageSources = parameters["images"] as IEnumerable<string>;
            }
            if (parameters.ContainsKey("position"))
            {
                // A position passed as anything but a string becomes null under the as cast, which
                // Convert.ToInt16 turns into 0. For example "3" gives 3, while values outside
                // -32768 to 32767 throw OverflowException.
                Position = Convert.ToInt16(parameters["position"] as string);
            }
        }
        #endregion
    }
}

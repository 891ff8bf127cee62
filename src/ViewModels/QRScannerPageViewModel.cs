/*
 * Drives a QR scanning page that redeems a voucher for an offer. Navigating in turns analysis on
 * and can supply the offer's Store, whose name goes into the prompt. Each result sent to
 * ScanResultCommand turns analysis off, builds device and auth headers, and sends the scanned text
 * as a voucher code through the store service. A null response shows an alert and turns analysis
 * back on. Any other response pops the modal scanner and opens the offer-redeemed page with that
 * response. Leaving the page turns analysis off.
 */
using System;
using System.Collections.Generic;
using Synolin.Constants;
using Synolin.Models;
using Plugin.DeviceInfo;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using ZXing;
using ZXing.Mobile;

namespace Synolin.ViewModels
{
    public class QRScannerPageViewModel:BaseViewModel, INavigationAware, INavigatedAware, INavigatingAware
    {
        /// <summary>
        /// Replaced on every scan, so headers from an earlier attempt never carry over.
        /// </summary>
        private Dictionary<string, string> headers;
        public QRScannerPageViewModel(INavigationService navigationService, IPageDialogService dialogService) : base(navigationService, dialogService)
        {
            ScanResultCommand = new DelegateCommand<Result>(ScanResultAsync);

            ScanOptions = new MobileBarcodeScanningOptions();
            // Goes through the backing field that the ScanOptions setter just stored, limiting
            // recognised formats to QR codes.
            scanOptions.PossibleFormats = new List<BarcodeFormat>()
            { BarcodeFormat.QR_CODE };
            // Scanning starts on, but analysis stays off until OnNavigatingTo enables it.
            IsScanning = true;
            InfoText = "Scan QR code";
        }
        public DelegateCommand<Result> ScanResultCommand { get; }

        private Store store;
        public Store Store
        {
            get { return store; }
            set { SetProperty(ref store, value); }
        }

        private MobileBarcodeScanningOptions scanOptions;
        public MobileBarcodeScanningOptions ScanOptions
        {
            get { return scanOptions; }
            set { SetProperty(ref scanOptions, value); }
        }

        private bool isScanning;
        public bool IsScanning
        {
            get { return isScanning; }
            set { SetProperty(ref isScanning, value); }
        }

        private bool isAnalyzing;
        public bool IsAnalyzing
        {
            get { return isAnalyzing; }
            set { SetProperty(ref isAnalyzing, value); }
        }

        private string resultText;
        public string ResultText
        {
            get { return resultText; }
            set { SetProperty(ref resultText, value); }
        }

        private string infoText;
        public string InfoText
        {
            get { return infoText; }
            set { SetProperty(ref infoText, value); }
        }

        private async void ScanResultAsync(Result result)
        {
            // Analysis is switched off before the awaited request and switched back on only on
            // failure, so a successful scan leaves analysis off.
            IsAnalyzing = false;
            headers = new Dictionary<string, string>();
            headers.Add("UDID", CrossDeviceInfo.Current.Id);
            // Both headers and the user id come from App.User, which must be set before a scan
            // arrives.
            headers.Add("AuthKey", App.User.AuthKey);

            var redeemCodeRequest = new RedeemCodeRequest
            {
                UserId = App.User.UserId,
                VoucherCode = result.Text
            };
            var response = await App.StoreService.GetScanVoucherCode(redeemCodeRequest, headers);
            if (response == null)
            {
                await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
                IsAnalyzing = true;
                return;
            }
            // The modal scanner is popped before the offer-redeemed page is pushed, and the
            // response is passed under the "response" key that page reads.
            Device.BeginInvokeOnMainThread(() =>
            {
                var navParams = new NavigationParameters();
                navParams.Add("response", response);
                Application.Current.MainPage.Navigation.PopModalAsync();
                NavigationService.NavigateAsync(Pages.OfferRedeemed, navParams);
            });
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
            IsAnalyzing = false;
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            IsAnalyzing = true;
            // Without an "offer" parameter, Store stays null and the prompt keeps its default
            // text.
            if (parameters.ContainsKey("offer"))
            {
                Store = parameters["offer"] as Store;
                InfoText = $"Scan QR code at {Store.StoreName}.";
            }
        }
    }
}

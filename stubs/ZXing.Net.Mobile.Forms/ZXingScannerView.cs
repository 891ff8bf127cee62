// Stand-in for ZXing.Net.Mobile(.Forms): the camera scanner view and its options. The camera is the
// caller of Scan: a code it reads reaches ScanResultCommand only while scanning and analysing.
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
    }
}

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public static readonly BindableProperty OptionsProperty = BindableProperty.Create(nameof(Options), typeof(MobileBarcodeScanningOptions), typeof(ZXingScannerView), null);
        public static readonly BindableProperty IsScanningProperty = BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false);
        public static readonly BindableProperty IsAnalyzingProperty = BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), true);
        public static readonly BindableProperty ResultProperty = BindableProperty.Create(nameof(Result), typeof(Result), typeof(ZXingScannerView), null, BindingMode.OneWayToSource);
        public static readonly BindableProperty ScanResultCommandProperty = BindableProperty.Create(nameof(ScanResultCommand), typeof(ICommand), typeof(ZXingScannerView), null);

        public MobileBarcodeScanningOptions Options { get => (MobileBarcodeScanningOptions)GetValue(OptionsProperty); set => SetValue(OptionsProperty, value); }
        public bool IsScanning { get => (bool)GetValue(IsScanningProperty); set => SetValue(IsScanningProperty, value); }
        public bool IsAnalyzing { get => (bool)GetValue(IsAnalyzingProperty); set => SetValue(IsAnalyzingProperty, value); }
        public Result Result { get => (Result)GetValue(ResultProperty); set => SetValue(ResultProperty, value); }
        public ICommand ScanResultCommand { get => (ICommand)GetValue(ScanResultCommandProperty); set => SetValue(ScanResultCommandProperty, value); }

        /// <summary>The camera read a code: it counts only while scanning and analysing, and only in a format the options allow.</summary>
        public bool Scan(Result result)
        {
            if (!IsScanning || !IsAnalyzing) return false;
            if (Options?.PossibleFormats?.Count > 0 && !Options.PossibleFormats.Contains(result.BarcodeFormat)) return false;
            Result = result;
            if (ScanResultCommand?.CanExecute(result) == true) ScanResultCommand.Execute(result);
            return true;
        }
    }
}

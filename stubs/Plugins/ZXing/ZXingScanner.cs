// Stands in for ZXing.Net.Mobile.Forms (ZXingScannerView, ZXingScannerPage, ZXingDefaultOverlay; package
// ZXing.Net.Mobile.Forms, not served here). There is no camera: the host's `scan TEXT` command calls
// ZXingScannerView.HostScan(TEXT), which hands a ZXing.Result to the open scanner that is scanning.
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(ZXing.Result result);

    public class ZXingScannerView : View
    {
        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false, BindingMode.TwoWay);
        public static readonly BindableProperty IsAnalyzingProperty =
            BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), true, BindingMode.TwoWay);

        // Scanners in creation order; the newest one that is scanning and analyzing gets a host scan.
        static readonly List<WeakReference<ZXingScannerView>> abertos = new List<WeakReference<ZXingScannerView>>();

        public ZXingScannerView()
        {
            lock (abertos)
            {
                abertos.RemoveAll(w => !w.TryGetTarget(out _));
                abertos.Add(new WeakReference<ZXingScannerView>(this));
            }
        }

        public event ScanResultDelegate OnScanResult;

        /// <summary>
        /// Options is stored here but never read, so CameraResolutionSelector is never called and
        /// UseFrontCameraIfAvailable changes nothing. In ZXing.Net.Mobile the view uses both when
        /// it opens the camera.
        /// </summary>
        public MobileBarcodeScanningOptions Options { get; set; }

        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }

        public bool IsAnalyzing
        {
            get => (bool)GetValue(IsAnalyzingProperty);
            set => SetValue(IsAnalyzingProperty, value);
        }

        /// <summary>
        /// Host hook for the `scan TEXT` command: the camera reads TEXT as a QR code. The newest
        /// scanner that is scanning and analyzing raises OnScanResult. Returns false when no
        /// scanner is reading.
        /// </summary>
        public static bool HostScan(string text)
        {
            ZXingScannerView alvo = null;
            lock (abertos)
            {
                for (int i = abertos.Count - 1; i >= 0 && alvo == null; i--)
                    if (abertos[i].TryGetTarget(out var v) && v.IsScanning && v.IsAnalyzing)
                        alvo = v;
            }
            if (alvo == null)
                return false;
            var result = new ZXing.Result(text, Encoding.UTF8.GetBytes(text), new ResultPoint[0], BarcodeFormat.QR_CODE);
            // OnScanResult runs synchronously on the thread that called HostScan. ZXing.Net.Mobile
            // raises it from its camera analysis, off the UI thread.
            alvo.OnScanResult?.Invoke(result);
            return true;
        }
    }

    /// <summary>The overlay drawn over the camera: a top and bottom text and a flash button.</summary>
    public class ZXingDefaultOverlay : Grid
    {
        public static readonly BindableProperty TopTextProperty =
            BindableProperty.Create(nameof(TopText), typeof(string), typeof(ZXingDefaultOverlay), string.Empty,
                propertyChanged: (b, o, n) => ((ZXingDefaultOverlay)b).topo.Text = (string)n);
        public static readonly BindableProperty BottomTextProperty =
            BindableProperty.Create(nameof(BottomText), typeof(string), typeof(ZXingDefaultOverlay), string.Empty,
                propertyChanged: (b, o, n) => ((ZXingDefaultOverlay)b).rodape.Text = (string)n);
        public static readonly BindableProperty ShowFlashButtonProperty =
            BindableProperty.Create(nameof(ShowFlashButton), typeof(bool), typeof(ZXingDefaultOverlay), false,
                propertyChanged: (b, o, n) => ((ZXingDefaultOverlay)b).flash.IsVisible = (bool)n);

        readonly Label topo = new Label { HorizontalTextAlignment = TextAlignment.Center };
        readonly Label rodape = new Label { HorizontalTextAlignment = TextAlignment.Center };
        /// <summary>
        /// The flash button has no click handler, so tapping it does nothing. ZXing.Net.Mobile's
        /// overlay raises FlashButtonClicked when it is tapped.
        /// </summary>
        readonly Button flash = new Button { Text = "Flash", IsVisible = false };

        public ZXingDefaultOverlay()
        {
            Children.Add(new StackLayout { Children = { topo, flash, rodape } });
        }

        public string TopText
        {
            get => (string)GetValue(TopTextProperty);
            set => SetValue(TopTextProperty, value);
        }

        public string BottomText
        {
            get => (string)GetValue(BottomTextProperty);
            set => SetValue(BottomTextProperty, value);
        }

        public bool ShowFlashButton
        {
            get => (bool)GetValue(ShowFlashButtonProperty);
            set => SetValue(ShowFlashButtonProperty, value);
        }
    }

    /// <summary>A page holding a scanner view and the default overlay; it scans while it is shown.</summary>
    public class ZXingScannerPage : ContentPage
    {
        readonly ZXingScannerView zxing;
        readonly ZXingDefaultOverlay overlay;

        public ZXingScannerPage(MobileBarcodeScanningOptions options = null)
        {
            zxing = new ZXingScannerView { Options = options, IsScanning = false, IsAnalyzing = true };
            zxing.OnScanResult += result => OnScanResult?.Invoke(result);
            overlay = new ZXingDefaultOverlay();
            Content = new Grid { Children = { zxing, overlay } };
        }

        public event ScanResultDelegate OnScanResult;

        public bool IsScanning
        {
            get => zxing.IsScanning;
            set => zxing.IsScanning = value;
        }

        public bool IsAnalyzing
        {
            get => zxing.IsAnalyzing;
            set => zxing.IsAnalyzing = value;
        }

        public string DefaultOverlayTopText
        {
            get => overlay.TopText;
            set => overlay.TopText = value;
        }

        public string DefaultOverlayBottomText
        {
            get => overlay.BottomText;
            set => overlay.BottomText = value;
        }

        public bool DefaultOverlayShowFlashButton
        {
            get => overlay.ShowFlashButton;
            set => overlay.ShowFlashButton = value;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            IsScanning = true;
        }

        protected override void OnDisappearing()
        {
            IsScanning = false;
            base.OnDisappearing();
        }
    }
}

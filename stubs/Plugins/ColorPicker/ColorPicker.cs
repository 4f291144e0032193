// Stands in for Amporis.Xamarin.Forms.ColorPicker (package not served here): ColorPickerEntry (hex
// entry of a Color) and ColorPickerMixer (red, green and blue sliders), each holding a Color.
using System;
using Xamarin.Forms;

namespace Amporis.Xamarin.Forms.ColorPicker
{
    public class ColorPickerEntry : ContentView
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(ColorPickerEntry), Color.Black, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((ColorPickerEntry)b).MostrarCor());
        public static readonly BindableProperty DialogTitleProperty =
            BindableProperty.Create(nameof(DialogTitle), typeof(string), typeof(ColorPickerEntry), string.Empty);
        public static readonly BindableProperty ShowColorPreviewProperty =
            BindableProperty.Create(nameof(ShowColorPreview), typeof(bool), typeof(ColorPickerEntry), true,
                propertyChanged: (b, o, n) => ((ColorPickerEntry)b).previa.IsVisible = (bool)n);
        public static readonly BindableProperty EditAlfaProperty =
            BindableProperty.Create(nameof(EditAlfa), typeof(bool), typeof(ColorPickerEntry), true,
                propertyChanged: (b, o, n) => ((ColorPickerEntry)b).MostrarCor());

        readonly Entry entrada = new Entry();
        readonly BoxView previa = new BoxView { WidthRequest = 30 };

        public ColorPickerEntry()
        {
            entrada.Completed += (s, e) => LerTexto();
            entrada.Unfocused += (s, e) => LerTexto();
            entrada.TextChanged += (s, e) => LerTexto();
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { entrada, previa } };
            MostrarCor();
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public string DialogTitle
        {
            get => (string)GetValue(DialogTitleProperty);
            set => SetValue(DialogTitleProperty, value);
        }

        public bool ShowColorPreview
        {
            get => (bool)GetValue(ShowColorPreviewProperty);
            set => SetValue(ShowColorPreviewProperty, value);
        }

        public bool EditAlfa
        {
            get => (bool)GetValue(EditAlfaProperty);
            set => SetValue(EditAlfaProperty, value);
        }

        void MostrarCor()
        {
            var c = Color;
            int a = (int)Math.Round(c.A * 255), r = (int)Math.Round(c.R * 255), g = (int)Math.Round(c.G * 255), bl = (int)Math.Round(c.B * 255);
            var texto = EditAlfa ? $"#{a:X2}{r:X2}{g:X2}{bl:X2}" : $"#{r:X2}{g:X2}{bl:X2}";
            if (entrada.Text != texto)
                entrada.Text = texto;
            previa.Color = c;
        }

        void LerTexto()
        {
            var t = (entrada.Text ?? string.Empty).Trim();
            if (!t.StartsWith("#"))
                t = "#" + t;
            // Only complete hex values (#RGB, #RRGGBB, #AARRGGBB) change the colour.
            if (t.Length != 4 && t.Length != 7 && t.Length != 9)
                return;
            foreach (var ch in t.Substring(1))
                if (!Uri.IsHexDigit(ch))
                    return;
            var nova = Color.FromHex(t);
            if (!EditAlfa)
                nova = new Color(nova.R, nova.G, nova.B, 1);
            if (nova != Color)
                Color = nova;
        }
    }

    public class ColorPickerMixer : ContentView
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(ColorPickerMixer), Color.Black, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((ColorPickerMixer)b).MostrarCor());

        readonly Slider vermelho = new Slider(0, 255, 0);
        readonly Slider verde = new Slider(0, 255, 0);
        readonly Slider azul = new Slider(0, 255, 0);
        bool atualizando;

        public ColorPickerMixer()
        {
            foreach (var s in new[] { vermelho, verde, azul })
                s.ValueChanged += (o, e) => LerSliders();
            Content = new StackLayout { Children = { vermelho, verde, azul } };
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        void MostrarCor()
        {
            atualizando = true;
            vermelho.Value = Math.Round(Color.R * 255);
            verde.Value = Math.Round(Color.G * 255);
            azul.Value = Math.Round(Color.B * 255);
            atualizando = false;
        }

        void LerSliders()
        {
            if (atualizando)
                return;
            var nova = Color.FromRgba((int)vermelho.Value, (int)verde.Value, (int)azul.Value, (int)Math.Round(Color.A * 255));
            if (nova != Color)
                Color = nova;
        }
    }
}

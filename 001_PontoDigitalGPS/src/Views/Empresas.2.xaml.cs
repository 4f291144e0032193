using Ponto_Digital_GPS.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Empresas : ContentPage
    {
        private static View CreateEmpresaItem()
        {
            var razaoSocialTitulo = new Label
            {
                FontSize = 12d,
                Text = "Razão Social:",
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Gray
            };

            var razaoSocial = new Label
            {
                FontSize = 12d,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Black
            };
            razaoSocial.SetBinding(Label.TextProperty, "razaosocial");

            var cnpjTitulo = new Label
            {
                Text = "CNPJ:",
                VerticalTextAlignment = TextAlignment.Center
            };

            var cnpj = new Label
            {
                VerticalTextAlignment = TextAlignment.Center
            };
            cnpj.SetBinding(Label.TextProperty, "cnpj");

            var fantasiaTitulo = new Label
            {
                Text = "Marca Fantasia:",
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };

            var fantasia = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            fantasia.SetBinding(Label.TextProperty, "fantasia");

            var fantasiaLayout = new FlexLayout
            {
                IsVisible = false
            };
            fantasiaLayout.Children.Add(fantasiaTitulo);
            fantasiaLayout.Children.Add(fantasia);

            var selecionar = new Button
            {
                Text = "Selecionar",
                Margin = new Thickness(2d),
                CornerRadius = 20,
                BackgroundColor = Color.Green
            };
            selecionar.SetBinding(Button.CommandProperty, new Binding(
                "DadosEmpresaItemTapped",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(EmpresasViewModel))));
            selecionar.SetBinding(Button.CommandParameterProperty, ".");

            var selecionarFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.End,
                CornerRadius = 20f,
                Padding = new Thickness(2d),
                BackgroundColor = Color.DarkBlue,
                Content = selecionar
            };
            Grid.SetColumn(selecionarFrame, 2);

            var botoes = new Grid
            {
                Margin = new Thickness(0d, 0d, 0d, 0d)
            };
            botoes.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            botoes.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            botoes.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            botoes.Children.Add(selecionarFrame);

            var conteudo = new StackLayout
            {
                Spacing = 0d,
                Padding = new Thickness(10d)
            };
            conteudo.Children.Add(razaoSocialTitulo);
            conteudo.Children.Add(razaoSocial);
            conteudo.Children.Add(cnpjTitulo);
            conteudo.Children.Add(cnpj);
            conteudo.Children.Add(fantasiaLayout);
            conteudo.Children.Add(botoes);

            var cartao = new Frame
            {
                IsClippedToBounds = true,
                BackgroundColor = Color.White,
                Padding = new Thickness(0d),
                BorderColor = Color.Blue,
                Margin = new Thickness(5d, 5d, 5d, 0d),
                CornerRadius = 20f,
                Content = conteudo
            };

            var item = new StackLayout();
            item.Children.Add(cartao);
            return item;
        }
    }
}

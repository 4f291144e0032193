using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Ponto_Digital_GPS.ViewModels;
using Ponto_Digital_GPS.Models;

namespace Ponto_Digital_GPS.Views
{
    public partial class CargaHoraria : ContentPage
    {
#if OUTRA_VERSAO
        public CargaHoraria()
        {
            InitializeComponent();
        }
#endif

        private static View CriarItemFuncionario()
        {
            var labelCodigoTitulo = new Label
            {
                FontSize = 12,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Gray
            };
            labelCodigoTitulo.SetBinding(Label.TextProperty, "FUNCIONARIOCODIGO");

            var labelCodigo = new Label
            {
                FontSize = 12,
                Margin = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Gray
            };
            labelCodigo.SetBinding(Label.TextProperty, "codigo");

            var flexCodigo = new FlexLayout();
            flexCodigo.Children.Add(labelCodigoTitulo);
            flexCodigo.Children.Add(labelCodigo);

            var labelNome = new Label
            {
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Black
            };
            labelNome.SetBinding(Label.TextProperty, "nome");

            var labelSetorTitulo = new Label { VerticalTextAlignment = TextAlignment.Center };
            labelSetorTitulo.SetBinding(Label.TextProperty, "STRINGSETOR");

            var labelSetor = new Label { VerticalTextAlignment = TextAlignment.Center };
            labelSetor.SetBinding(Label.TextProperty, "setor");

            var labelBarrasTitulo = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            labelBarrasTitulo.SetBinding(Label.TextProperty, "STRINGCODIGOBARRAS");

            var labelBarras = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            labelBarras.SetBinding(Label.TextProperty, "barras");

            var flexBarras = new FlexLayout();
            flexBarras.Children.Add(labelBarrasTitulo);
            flexBarras.Children.Add(labelBarras);

            var labelCpfTitulo = new Label { VerticalTextAlignment = TextAlignment.Center };
            labelCpfTitulo.SetBinding(Label.TextProperty, "STRINGCPF");

            var labelCpf = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center
            };
            labelCpf.SetBinding(Label.TextProperty, "cpf");

            var flexCpf = new FlexLayout();
            flexCpf.Children.Add(labelCpfTitulo);
            flexCpf.Children.Add(labelCpf);

            var labelMunicipioTitulo = new Label { VerticalTextAlignment = TextAlignment.Center };
            labelMunicipioTitulo.SetBinding(Label.TextProperty, "STRINGMUNICIPIO");

            var labelMunicipio = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center
            };
            labelMunicipio.SetBinding(Label.TextProperty, "municipio");

            var flexMunicipio = new FlexLayout();
            flexMunicipio.Children.Add(labelMunicipioTitulo);
            flexMunicipio.Children.Add(labelMunicipio);

            var labelBairroTitulo = new Label { VerticalTextAlignment = TextAlignment.Center };
            labelBairroTitulo.SetBinding(Label.TextProperty, "STRINGBAIRRO");

            var labelBairro = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            labelBairro.SetBinding(Label.TextProperty, "bairro");

            var flexBairro = new FlexLayout();
            flexBairro.Children.Add(labelBairroTitulo);
            flexBairro.Children.Add(labelBairro);

            var botaoSelecionar = new Button
            {
                Margin = new Thickness(2),
                CornerRadius = 20,
                BackgroundColor = Color.Green
            };
            botaoSelecionar.SetBinding(Button.TextProperty, "SELECIONARFUNCIONARIO");
            botaoSelecionar.SetBinding(Button.CommandProperty, new Binding(
                "DadosFuncionarioItemTapped",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(CargaHorariaViewModel))));
            botaoSelecionar.SetBinding(Button.CommandParameterProperty, ".");

            var frameBotao = new Frame
            {
                HorizontalOptions = LayoutOptions.End,
                CornerRadius = 20f,
                Padding = new Thickness(2),
                BackgroundColor = Color.DarkBlue,
                Content = botaoSelecionar
            };
            Grid.SetColumn(frameBotao, 2);

            var gridBotao = new Grid { Margin = new Thickness(0, 0, 0, 0) };
            gridBotao.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridBotao.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridBotao.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridBotao.Children.Add(frameBotao);

            var stackConteudo = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(10)
            };
            stackConteudo.Children.Add(flexCodigo);
            stackConteudo.Children.Add(labelNome);
            stackConteudo.Children.Add(labelSetorTitulo);
            stackConteudo.Children.Add(labelSetor);
            stackConteudo.Children.Add(flexBarras);
            stackConteudo.Children.Add(flexCpf);
            stackConteudo.Children.Add(flexMunicipio);
            stackConteudo.Children.Add(flexBairro);
            stackConteudo.Children.Add(gridBotao);

            var frameItem = new Frame
            {
                IsClippedToBounds = true,
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                BorderColor = Color.Blue,
                Margin = new Thickness(5, 5, 5, 0),
                CornerRadius = 20f,
                Content = stackConteudo
            };

            var stackItem = new StackLayout();
            stackItem.Children.Add(frameItem);
            return stackItem;
        }
    }
}

/*
 * Builds in code the two item views for the companies page. One is a compact card showing a
 * company with a select button. The other is an editable card with every company field plus save
 * and delete buttons. Labels and entries bind by property name to the item in their binding
 * context. Each button instead takes its command from the nearest ancestor whose binding context
 * is an EmpresasViewModel and receives the item itself as its parameter. Each call builds a fresh
 * tree of views.
 */
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    public partial class Empresas : ContentPage
    {
        /// <summary>
        /// Search-result card: razão social and CNPJ are shown read-only, a nome fantasia row is
        /// present but hidden, and a select button sits in a grid below them.
        /// </summary>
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
            // Binding paths are plain strings, so a renamed property on the item leaves the label
            // empty instead of failing when the code is built.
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

            // The fantasia label is bound, but its row starts hidden and nothing in this method
            // makes it visible.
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
            // The command comes from the page view model, not the item. FindAncestorBindingContext
            // walks up the visual tree to the first ancestor whose BindingContext is an
            // EmpresasViewModel.
            selecionar.SetBinding(Button.CommandProperty, new Binding(
                "DadosEmpresaItemTapped",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(EmpresasViewModel))));
            // The "." path passes the row's own item as the parameter, so the shared command knows
            // which company was picked.
            selecionar.SetBinding(Button.CommandParameterProperty, ".");

            var selecionarFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.End,
                CornerRadius = 20f,
                Padding = new Thickness(2d),
                BackgroundColor = Color.DarkBlue,
                Content = selecionar
            };
            // Column 2 is the Star column, so it takes the remaining width. With HorizontalOptions
            // End the frame sits at its right edge, and the two Auto columns hold nothing.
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

        // Cartão com os dados da empresa em ListaItemsDadosEmpresas (no lugar do carregador ItemTemplateDadosEmpresas do XamlC).
        private static View CreateDadosEmpresaItem()
        {
            // One relative source is shared by every button made through Botao, so all of them
            // resolve commands on the same ancestor view model.
            var vm = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(EmpresasViewModel));
            var campos = new StackLayout { Padding = new Thickness(10d), Spacing = 2d };

            // Appends a caption and an entry bound TwoWay to the named item property, so typing
            // writes back into the item. The StyleId is "Txt" plus the property name, e.g.
            // "Txtcnpj".
            void Campo(string titulo, string propriedade, Keyboard teclado)
            {
                campos.Children.Add(new Label { Text = titulo, FontSize = 12d, TextColor = Color.Gray });
                var txt = new Entry { StyleId = "Txt" + propriedade, BackgroundColor = Color.White, TextColor = Color.DarkBlue, Keyboard = teclado };
                txt.SetBinding(Entry.TextProperty, propriedade, BindingMode.TwoWay);
                campos.Children.Add(txt);
            }
            // Makes a button whose StyleId is the command name and whose command is that property
            // on the ancestor view model, with the item as parameter. For example,
            // "ExcluirEmpresaTapped" binds to the view model property of that name.
            Button Botao(string texto, string comando, Color cor)
            {
                var cmd = new Button { Text = texto, StyleId = comando, CornerRadius = 20, Margin = new Thickness(5d), FontSize = 12d, BackgroundColor = cor, TextColor = Color.White };
                cmd.SetBinding(Button.CommandProperty, new Binding(comando, source: vm));
                cmd.SetBinding(Button.CommandParameterProperty, ".");
                return cmd;
            }

            var codigo = new Label { FontSize = 14d, TextColor = Color.DarkBlue, FontAttributes = FontAttributes.Bold };
            // With a codigo of 12, stringFormat shows "Código: 12".
            codigo.SetBinding(Label.TextProperty, new Binding("codigo", stringFormat: "Código: {0}"));
            campos.Children.Add(codigo);
            var tipoPessoa = new Label { FontSize = 12d, TextColor = Color.Gray };
            // Tipo pessoa is shown read-only; this card has no entry for editing it.
            tipoPessoa.SetBinding(Label.TextProperty, "StrTipoPessoa");
            campos.Children.Add(tipoPessoa);

            Campo("Razão Social:", "razaosocial", Keyboard.Default);
            Campo("CNPJ:", "cnpj", Keyboard.Numeric);
            Campo("Nome Fantasia:", "fantasia", Keyboard.Default);
            Campo("Telefone:", "tel", Keyboard.Telephone);
            Campo("Responsável:", "responsavel", Keyboard.Default);
            Campo("CEP:", "cep", Keyboard.Numeric);
            Campo("Endereço:", "logradouro", Keyboard.Default);
            Campo("Número:", "numero", Keyboard.Default);
            Campo("Bairro:", "bairro", Keyboard.Default);
            Campo("Município:", "municipio", Keyboard.Default);
            Campo("UF:", "estado", Keyboard.Default);

            // Salvar and Excluir pass the same item. Because the entries are TwoWay, the save
            // command gets the item with the edited values already written into it.
            campos.Children.Add(Botao("Salvar Alterações", "SalvarEmpresaTapped", Color.DarkGreen));
            campos.Children.Add(Botao("Excluir", "ExcluirEmpresaTapped", Color.DarkRed));

            return new Frame
            {
                IsClippedToBounds = true,
                BackgroundColor = Color.White,
                Padding = new Thickness(0d),
                BorderColor = Color.Blue,
                Margin = new Thickness(5d, 5d, 5d, 0d),
                CornerRadius = 20f,
                Content = campos
            };
        }
    }
}

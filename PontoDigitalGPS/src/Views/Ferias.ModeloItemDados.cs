/*
 * Builds, entirely in code, the card that ListaItemsDadosFerias shows for each vacation record,
 * returning a fresh view tree on every call. Text controls bind to the record's own properties.
 * The save, delete and employee buttons bind their Command to FeriasViewModel, found as the
 * nearest ancestor binding context, and pass the record as CommandParameter. The two date pickers
 * edit the record's inicio and fim text through DataTextoConverter. The employee code entry also
 * feeds the page-level TxtCodFuncionario_TextChanged handler, so a card can write into the page's
 * view model.
 */
using Ponto_Digital_GPS.ViewModels;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.Views
{
    public partial class Ferias : ContentPage
    {
        /// <summary>
        /// Inside an item template the BindingContext is the record, so commands must be looked up
        /// upward. This source walks the visual ancestors to the first one whose BindingContext is
        /// a FeriasViewModel and binds against it. A new source object is created for each binding
        /// that uses it.
        /// </summary>
        private static RelativeBindingSource FeriasViewModelSource()
        {
            return new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FeriasViewModel));
        }

        // inicio and fim are text, ddMMyyyy (dd/MM/yyyy from the server); the date pickers take them as dates.
        private sealed class DataTextoConverter : IValueConverter
        {
            /// <summary>
            /// Interpolation turns a null value into "" and Replace strips the slashes, so both
            /// slashed and unslashed text reach the exact parse as eight digits. When parsing
            /// fails, as with empty text, the wrong length or an impossible day, Binding.DoNothing
            /// leaves the picker's current date untouched instead of pushing a default.
            /// </summary>
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
                DateTime.TryParseExact($"{value}".Replace("/", ""), "ddMMyyyy", null, DateTimeStyles.None, out DateTime data) ? data : Binding.DoNothing;
            /// <summary>
            /// Always writes eight digits with no slashes, so a record whose text arrived with
            /// slashes holds the unslashed form once its picker changes it. The cast expects the
            /// picker to hand back a DateTime.
            /// </summary>
            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => ((DateTime)value).ToString("ddMMyyyy");
        }

        /// <summary>
        /// Controls that need bindings or grid placement are built first as locals, then assembled
        /// top to bottom: hidden save bar, code and cadastro line, employee frame, start date, end
        /// date, observations, delete bar.
        /// </summary>
        private Frame CreateFeriasItemView()
        {
            var cmdSalvarAlteracoes = new Button()
            {
                CornerRadius = 20,
                BackgroundColor = Color.DarkGreen,
                Margin = 5,
                FontSize = 12,
                StyleId = "CmdSalvarAlteracoes",
                Text = "Salvar Alterações",
                TextTransform = TextTransform.Uppercase,
            };
            // The record itself has no command, so the binding goes through FeriasViewModelSource;
            // the "." parameter hands the whole record to SalvarFeriasTapped.
            cmdSalvarAlteracoes.SetBinding(Button.CommandProperty, new Binding("SalvarFeriasTapped", source: FeriasViewModelSource()));
            cmdSalvarAlteracoes.SetBinding(Button.CommandParameterProperty, new Binding("."));

            var lblCodigo = new Label()
            {
                Margin = new Thickness(2, 0, 3, 10),
            };
            // Path "codigo" resolves against the record, as does every binding here that sets no
            // explicit source.
            lblCodigo.SetBinding(Label.TextProperty, "codigo");

            var lblDataCadastro = new Label()
            {
                Margin = new Thickness(5, 0, 0, 0),
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 12,
            };
            lblDataCadastro.SetBinding(Label.TextProperty, "datacadastro");

            var flexCadastro = new FlexLayout()
            {
                Children =
                {
                    new Label()
                    {
                        Margin = new Thickness(10, 0, 0, 0),
                        VerticalTextAlignment = TextAlignment.Start,
                        LineBreakMode = LineBreakMode.TailTruncation,
                        Text = "Cadastro: ",
                        FontSize = 12,
                    },
                    lblDataCadastro,
                }
            };
            // Column 1 is the Auto-width column beside the fixed 90-unit column that holds the
            // "Código: " line.
            Grid.SetColumn(flexCadastro, 1);

            var btnAbrirFuncionario = new ImageButton()
            {
                Source = ImageSource.FromFile("funcionarios_ok.png"),
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            // Same ancestor lookup; the command receives the record, so
            // AbrirCadastroFuncionarioTapped can tell which employee to open.
            btnAbrirFuncionario.SetBinding(ImageButton.CommandProperty, new Binding("AbrirCadastroFuncionarioTapped", source: FeriasViewModelSource()));
            btnAbrirFuncionario.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));

            // Disabled, so the user cannot type here; the code shown comes only from the record's
            // codfuncionario binding.
            var txtCodFuncionario = new Entry()
            {
                MaxLength = 5,
                Margin = 5,
                TextColor = Color.Black,
                BackgroundColor = Color.White,
                FontSize = 16,
                IsEnabled = false,
                HorizontalTextAlignment = TextAlignment.Center,
                Keyboard = Keyboard.Numeric,
                Placeholder = "CÓD",
            };
            txtCodFuncionario.SetBinding(Entry.TextProperty, "codfuncionario");
            // The text arrives through the binding, so this handler runs as each card is bound. It
            // looks the employee up and writes NomeFuncionario and CodigoFuncionario into the
            // page's view model, not into the record.
            txtCodFuncionario.TextChanged += TxtCodFuncionario_TextChanged;

            var lblNomeFuncionario = new Label()
            {
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                Margin = 5,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.DarkGreen,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            lblNomeFuncionario.SetBinding(Label.TextProperty, "NomeFuncionario");

            var lblCpfFuncionario = new Label()
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Margin = 5,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.DarkGreen,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            lblCpfFuncionario.SetBinding(Label.TextProperty, "CPFFuncionario");

            var lblSetorFuncionario = new Label()
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Margin = 5,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.DarkGreen,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            lblSetorFuncionario.SetBinding(Label.TextProperty, "SetorFuncionario");

            var lblDataInicio = new Label();
            // STRINGDATAINICIO, STRINGDATAFINAL and STRINGOBSERVACOES are caption paths read from
            // the record, since these labels set no source.
            lblDataInicio.SetBinding(Label.TextProperty, "STRINGDATAINICIO");

            var dtInicio = new DatePicker();
            // TwoWay: picking a date rewrites the record's inicio through ConvertBack, and a value
            // the converter cannot parse leaves the picker at its previous date.
            dtInicio.SetBinding(DatePicker.DateProperty, "inicio", BindingMode.TwoWay, new DataTextoConverter());

            var lblDataFinal = new Label();
            lblDataFinal.SetBinding(Label.TextProperty, "STRINGDATAFINAL");

            var dtFim = new DatePicker();
            // Same round trip for fim; nothing here checks it against inicio.
            dtFim.SetBinding(DatePicker.DateProperty, "fim", BindingMode.TwoWay, new DataTextoConverter());

            var lblObservacoes = new Label();
            lblObservacoes.SetBinding(Label.TextProperty, "STRINGOBSERVACOES");

            var txtObs = new Entry();
            // Entry.Text binds TwoWay by default, so edits go straight into the record's obs.
            txtObs.SetBinding(Entry.TextProperty, "obs");

            var cmdExcluir = new Button()
            {
                CornerRadius = 20,
                Margin = 5,
                BackgroundColor = Color.Salmon,
                FontSize = 12,
                Text = "Excluir Cadastro",
                TextTransform = TextTransform.Uppercase,
            };
            // The grid that hosts this button defines no columns, so column 0 is its single
            // implicit column.
            Grid.SetColumn(cmdExcluir, 0);
            // ExcluirFeriasTapped receives the record through the "." parameter.
            cmdExcluir.SetBinding(Button.CommandProperty, new Binding("ExcluirFeriasTapped", source: FeriasViewModelSource()));
            cmdExcluir.SetBinding(Button.CommandParameterProperty, new Binding("."));

            return new Frame
            {
                BackgroundColor = Color.White,
                CornerRadius = 20,
                BorderColor = Color.DarkBlue,
                Content = new StackLayout()
                {
                    Children =
                    {
                        new Frame
                        {
                            // This frame starts hidden and nothing in this method shows it, so the
                            // save button stays off screen unless something else changes
                            // IsVisible.
                            Padding = 2,
                            CornerRadius = 20,
                            Margin = 5,
                            IsVisible = false,
                            BackgroundColor = Color.LightBlue,
                            Content = new Grid()
                            {
                                Children =
                                {
                                    cmdSalvarAlteracoes,
                                }
                            }
                        },
                        new Grid()
                        {
                            ColumnDefinitions =
                            {
                                new ColumnDefinition()
                                {
                                    // The code line gets a fixed 90-unit column, and the cadastro
                                    // line sizes to its content.
                                    Width = 90,
                                },
                                new ColumnDefinition()
                                {
                                    Width = GridLength.Auto,
                                },
                            },
                            Children =
                            {
                                new FlexLayout()
                                {
                                    Children =
                                    {
                                        new Label()
                                        {
                                            Text = "Código: ",
                                            FontSize = 12,
                                            TextColor = Color.Black,
                                        },
                                        lblCodigo,
                                    }
                                },
                                flexCadastro,
                            }
                        },
                        new Frame
                        {
                            StyleId = "FrameFeriasIndividual",
                            Margin = new Thickness(10, 0, 10, 0),
                            Padding = 3,
                            CornerRadius = 20,
                            Content = new StackLayout()
                            {
                                Children =
                                {
                                    new Label()
                                    {
                                        Text = "Funcionário:",
                                    },
                                    new FlexLayout()
                                    {
                                        AlignItems = FlexAlignItems.Center,
                                        Children =
                                        {
                                            btnAbrirFuncionario,
                                            txtCodFuncionario,
                                            lblNomeFuncionario,
                                        }
                                    },
                                    new FlexLayout()
                                    {
                                        Children =
                                        {
                                            new Label()
                                            {
                                                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                                Margin = 5,
                                                VerticalTextAlignment = TextAlignment.Center,
                                                TextColor = Color.DarkGreen,
                                                HorizontalTextAlignment = TextAlignment.Center,
                                                Text = "CPF: ",
                                            },
                                            lblCpfFuncionario,
                                        }
                                    },
                                    new FlexLayout()
                                    {
                                        Children =
                                        {
                                            new Label()
                                            {
                                                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                                Margin = 5,
                                                VerticalTextAlignment = TextAlignment.Center,
                                                TextColor = Color.DarkGreen,
                                                HorizontalTextAlignment = TextAlignment.Center,
                                                Text = "SETOR: ",
                                            },
                                            lblSetorFuncionario,
                                        }
                                    },
                                }
                            }
                        },
                        lblDataInicio,
                        dtInicio,
                        lblDataFinal,
                        dtFim,
                        lblObservacoes,
                        txtObs,
                        new Frame
                        {
                            Padding = 2,
                            CornerRadius = 20,
                            Margin = 5,
                            BackgroundColor = Color.LightBlue,
                            Content = new Grid()
                            {
                                Children =
                                {
                                    cmdExcluir,
                                }
                            }
                        },
                    }
                }
            };
        }
    }
}

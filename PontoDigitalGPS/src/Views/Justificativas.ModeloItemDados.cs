/*
 * Builds, in code, the view for one justification entry in a list: a white rounded card showing
 * the record's code and date, the employee block, dates, type, an editable description, who
 * recorded it, and save and delete buttons. The local Bound helper picks each label's source from
 * the shape of its binding path, so upper-case captions come from the view model and the other
 * fields from the item's BindingContext. The buttons look up their commands on the nearest
 * ancestor whose BindingContext is a JustificativasViewModel, and each passes the item itself as
 * the parameter. The root field must be set before LoadDataTemplate runs, because the
 * employee-code entry attaches a handler from it.
 */
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    public partial class Justificativas : ContentPage
    {
        private sealed partial class ItemJustificativaTemplate
        {
            /// <summary>
            /// Owning page. LoadDataTemplate dereferences it to attach
            /// root.TxtCodFuncionario_TextChanged, so a null root throws NullReferenceException
            /// while the template is being built.
            /// </summary>
            internal Justificativas root;

            /// <summary>
            /// Creates a fresh tree of views on each call, so every list item gets its own controls
            /// and nothing is shared between items.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Captions (upper-case names) come from the view model, the other fields from the record.
                T Bound<T>(T view, BindableProperty property, string path) where T : BindableObject
                {
                    // A path that equals its own upper-case form binds to ViewModelSource(). Any
                    // other path binds to the element's inherited BindingContext. For example,
                    // "STRINGCODIGO" is unchanged by ToUpper, so it reads from ViewModelSource().
                    // "CPFFuncionario" and "StringAbonada" differ from their upper-case forms, so
                    // despite their caption-like names they read from the record.
                    view.SetBinding(property, path == path.ToUpper() ? new Binding(path, source: ViewModelSource()) : new Binding(path));
                    // Returns the same view so that calls can sit directly inside collection
                    // initializers.
                    return view;
                }

                // Has no Text binding of its own. Its caption comes from the transparent label
                // that shares its grid cell inside frame.
                Button cmdSalvarAlteracoes = new Button { CornerRadius = 20, BackgroundColor = Color.DarkGreen, Margin = 5, FontSize = 12, TextTransform = TextTransform.Uppercase, StyleId = "CmdSalvarAlteracoes" };
                // The item's BindingContext is the record, so the command is resolved on the
                // nearest ancestor whose BindingContext is a JustificativasViewModel. The "."
                // parameter on the next line hands that command the record itself.
                cmdSalvarAlteracoes.SetBinding(Button.CommandProperty, new Binding("SalvarJustificativasTapped", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(JustificativasViewModel))));
                cmdSalvarAlteracoes.SetBinding(Button.CommandParameterProperty, ".");

                // Holds the save button and starts with IsVisible false, so as built here the save
                // control is not displayed.
                Frame frame = new Frame
                {
                    IsVisible = false,
                    Padding = new Thickness(2),
                    CornerRadius = 20,
                    Margin = new Thickness(5),
                    BackgroundColor = Color.LightBlue,
                    Content = new Grid
                    {
                        Children =
                        {
                            cmdSalvarAlteracoes,
                            Bound(new Label { BackgroundColor = Color.Transparent, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center }, Label.TextProperty, "SALVARALTERACOES")
                        }
                    }
                };

                FlexLayout dataCadastroLayout = new FlexLayout
                {
                    Children =
                    {
                        Bound(new Label { Margin = new Thickness(10, 0, 0, 0), VerticalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.TailTruncation, FontSize = 12 }, Label.TextProperty, "STRINGDATACADASTRO"),
                        Bound(new Label { Margin = new Thickness(5, 0, 0, 0), LineBreakMode = LineBreakMode.TailTruncation, FontSize = 12 }, Label.TextProperty, "datacadastro")
                    }
                };
                // Puts the registration-date row in the Auto-width column 1, beside the code row,
                // which stays in the fixed 90-unit column 0.
                Grid.SetColumn(dataCadastroLayout, 1);

                Grid grid = new Grid
                {
                    ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(90) }, new ColumnDefinition { Width = GridLength.Auto } },
                    Children =
                    {
                        new FlexLayout
                        {
                            Children =
                            {
                                Bound(new Label { FontSize = 12, TextColor = Color.Black }, Label.TextProperty, "STRINGCODIGO"),
                                Bound(new Label { Margin = new Thickness(4, 0, 3, 10) }, Label.TextProperty, "codigo")
                            }
                        },
                        dataCadastroLayout
                    }
                };

                ImageButton abrirCadastroFuncionario = new ImageButton { Source = "funcionarios_ok.png", WidthRequest = 40, HeightRequest = 40, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
                // Uses the same ancestor lookup as the save button, and passes the record through
                // the "." parameter.
                abrirCadastroFuncionario.SetBinding(ImageButton.CommandProperty, new Binding("AbrirCadastroFuncionarioTapped", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(JustificativasViewModel))));
                abrirCadastroFuncionario.SetBinding(ImageButton.CommandParameterProperty, ".");

                // Bound to the record's codfuncionario, limited to 5 characters and given a
                // numeric keyboard. It starts disabled, so the user cannot type into it, but the
                // binding can still change its text.
                Entry txtCodFuncionario = new Entry { MaxLength = 5, Margin = 5, TextColor = Color.Black, BackgroundColor = Color.White, FontSize = 14 };
                txtCodFuncionario.SetBinding(Entry.TextProperty, "codfuncionario");
                txtCodFuncionario.HorizontalTextAlignment = TextAlignment.Center;
                txtCodFuncionario.Keyboard = Keyboard.Numeric;
                txtCodFuncionario.IsEnabled = false;
                // Every change to Text raises the page's TxtCodFuncionario_TextChanged, including
                // changes the binding pushes when a record is attached. This is the only place the
                // file uses root.
                txtCodFuncionario.TextChanged += root.TxtCodFuncionario_TextChanged;

                // The small and medium named sizes are read once and reused by several labels
                // below. The large size is fetched inline, only for the employee name.
                double smallSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                double mediumSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

                StackLayout funcionario = new StackLayout
                {
                    Children =
                    {
                        Bound(new Label(), Label.TextProperty, "STRINGFUNCIONARIO"),
                        new FlexLayout
                        {
                            AlignItems = FlexAlignItems.Center,
                            Children =
                            {
                                abrirCadastroFuncionario,
                                txtCodFuncionario,
                                Bound(new Label { FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)), Margin = 5, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.DarkGreen, HorizontalTextAlignment = TextAlignment.Center }, Label.TextProperty, "nomefuncionario")
                            }
                        },
                        new FlexLayout
                        {
                            Children =
                            {
                                Bound(new Label { FontSize = smallSize, Margin = 5, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.DarkGreen, HorizontalTextAlignment = TextAlignment.Center }, Label.TextProperty, "STRINGCPF"),
                                Bound(new Label { FontSize = smallSize, Margin = 5, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.DarkGreen, HorizontalTextAlignment = TextAlignment.Center }, Label.TextProperty, "CPFFuncionario")
                            }
                        },
                        new FlexLayout
                        {
                            Children =
                            {
                                Bound(new Label { FontSize = smallSize, Margin = 5, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.DarkGreen, HorizontalTextAlignment = TextAlignment.Center }, Label.TextProperty, "STRINGSETOR"),
                                Bound(new Label { FontSize = smallSize, Margin = 5, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.DarkGreen, HorizontalTextAlignment = TextAlignment.Center }, Label.TextProperty, "SetorFuncionario")
                            }
                        }
                    }
                };

                // Shows who recorded the justification: the code caption from the view model,
                // followed by funcionariologado and NomeUsuario from the record.
                Frame realizado = new Frame
                {
                    CornerRadius = 20,
                    Margin = new Thickness(10, 0, 10, 0),
                    Content = new StackLayout
                    {
                        Children =
                        {
                            Bound(new Label(), Label.TextProperty, "INFOREALIZADO"),
                            new FlexLayout
                            {
                                AlignItems = FlexAlignItems.Center,
                                Children =
                                {
                                    Bound(new Label { Margin = new Thickness(0, 0, 5, 0) }, Label.TextProperty, "STRINGCODIGO"),
                                    Bound(new Label { Margin = new Thickness(0, 0, 5, 0) }, Label.TextProperty, "funcionariologado"),
                                    Bound(new Label { Margin = new Thickness(10, 0, 5, 0) }, Label.TextProperty, "NomeUsuario")
                                }
                            }
                        }
                    }
                };

                // Its text comes from the EXCLUIRJUSTIFICATIVA caption, bound when it is placed in
                // frame2. Column 0 is already the default, so SetColumn only makes the placement
                // explicit.
                Button cmdExcluir = new Button { CornerRadius = 20, Margin = 5, BackgroundColor = Color.Salmon, FontSize = 12, TextTransform = TextTransform.Uppercase };
                Grid.SetColumn(cmdExcluir, 0);
                // Resolves its command on the ancestor JustificativasViewModel like the other
                // buttons, and receives the record through the "." parameter.
                cmdExcluir.SetBinding(Button.CommandProperty, new Binding("ExcluirJustificativasTapped", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(JustificativasViewModel))));
                cmdExcluir.SetBinding(Button.CommandParameterProperty, ".");

                Frame frame2 = new Frame
                {
                    Padding = new Thickness(2),
                    CornerRadius = 20,
                    Margin = new Thickness(5),
                    BackgroundColor = Color.LightBlue,
                    Content = new Grid
                    {
                        Children =
                        {
                            Bound(cmdExcluir, Button.TextProperty, "EXCLUIRJUSTIFICATIVA")
                        }
                    }
                };

                // Top-to-bottom order of the card: the hidden save frame, the code/date header,
                // the employee block, the record's StringAbonada line, the start and end dates,
                // the justification type, the description, who recorded it, and the delete frame.
                // The description Entry binds Text, which is two-way by default, so edits write
                // back to the record's descricao.
                StackLayout mystack2 = new StackLayout
                {
                    Children =
                    {
                        frame,
                        grid,
                        funcionario,
                        Bound(new Label { FontSize = mediumSize, Margin = 5, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.DarkRed, HorizontalTextAlignment = TextAlignment.Center }, Label.TextProperty, "StringAbonada"),
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children =
                            {
                                Bound(new Label(), Label.TextProperty, "STRINGDATAINICIO"),
                                Bound(new Label(), Label.TextProperty, "datainicio")
                            }
                        },
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children =
                            {
                                Bound(new Label(), Label.TextProperty, "STRINGDATAFINAL"),
                                Bound(new Label(), Label.TextProperty, "datafim")
                            }
                        },
                        new FlexLayout
                        {
                            AlignItems = FlexAlignItems.Center,
                            Children =
                            {
                                Bound(new Label(), Label.TextProperty, "TIPODEJUSTIFICATIVA"),
                                Bound(new Label { Margin = new Thickness(10, 0, 10, 0), FontSize = mediumSize }, Label.TextProperty, "StringJustificativa")
                            }
                        },
                        Bound(new Label(), Label.TextProperty, "DESCRICAOJUSTIFICATIVA"),
                        Bound(new Entry(), Entry.TextProperty, "descricao"),
                        realizado,
                        frame2
                    }
                };

                // The outer white frame with a dark-blue border is the value returned as the
                // item's root view.
                return new Frame
                {
                    BackgroundColor = Color.White,
                    CornerRadius = 20,
                    BorderColor = Color.DarkBlue,
                    Content = mystack2
                };
            }
        }
    }
}

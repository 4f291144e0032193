/*
 * Builds the editing block for one employee. Caption labels take their text by path from the
 * binding context the returned view inherits. Entries for code, name, sector, barcode, CPF,
 * municipality and neighbourhood are bound to the given ItemFuncionarios. A button hands that item
 * to a command. Captions and button resolve against the inherited context, while the entries carry
 * the employee as their own context, so both sources work inside one layout.
 */
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.Views
{
    public partial class CargaHoraria : ContentPage
    {
        private View CriarFormularioFuncionario(ItemFuncionarios funcionario)
        {
            // The root container's BindingContext is not set here, so the caption labels and the
            // button bind against whatever context it inherits where it is placed.
            var layout = new StackLayout();

            var cabecalhoCodigo = new Label();
            cabecalhoCodigo.SetBinding(Label.TextProperty, nameof(CargaHorariaViewModel.FUNCIONARIOCODIGO));
            layout.Children.Add(cabecalhoCodigo);

            // Code and name share one inner stack whose context is the employee, so both entries
            // resolve against it instead of the inherited context.
            var dadosFuncionario = new StackLayout { BindingContext = funcionario };
            var codigo = new Entry();
            // Entry.Text binds two-way by default, so typing here writes back into the employee
            // object.
            codigo.SetBinding(Entry.TextProperty, nameof(ItemFuncionarios.codigo));
            dadosFuncionario.Children.Add(codigo);
            var nome = new Entry();
            nome.SetBinding(Entry.TextProperty, nameof(ItemFuncionarios.nome));
            dadosFuncionario.Children.Add(nome);
            layout.Children.Add(dadosFuncionario);

            var cabecalhoSetor = new Label();
            cabecalhoSetor.SetBinding(Label.TextProperty, nameof(CargaHorariaViewModel.STRINGSETOR));
            layout.Children.Add(cabecalhoSetor);
            // Each later entry sits directly in the root layout, so it is given the employee as
            // its own context; otherwise it would bind against the inherited one.
            var setor = new Entry { BindingContext = funcionario };
            setor.SetBinding(Entry.TextProperty, nameof(ItemFuncionarios.setor));
            layout.Children.Add(setor);

            var cabecalhoBarras = new Label();
            cabecalhoBarras.SetBinding(Label.TextProperty, nameof(CargaHorariaViewModel.STRINGCODIGOBARRAS));
            layout.Children.Add(cabecalhoBarras);
            var barras = new Entry { BindingContext = funcionario };
            barras.SetBinding(Entry.TextProperty, nameof(ItemFuncionarios.barras));
            layout.Children.Add(barras);

            var cabecalhoCpf = new Label();
            cabecalhoCpf.SetBinding(Label.TextProperty, nameof(CargaHorariaViewModel.STRINGCPF));
            layout.Children.Add(cabecalhoCpf);
            var cpf = new Entry { BindingContext = funcionario };
            cpf.SetBinding(Entry.TextProperty, nameof(ItemFuncionarios.cpf));
            layout.Children.Add(cpf);

            var cabecalhoMunicipio = new Label();
            cabecalhoMunicipio.SetBinding(Label.TextProperty, nameof(CargaHorariaViewModel.STRINGMUNICIPIO));
            layout.Children.Add(cabecalhoMunicipio);
            var municipio = new Entry { BindingContext = funcionario };
            municipio.SetBinding(Entry.TextProperty, nameof(ItemFuncionarios.municipio));
            layout.Children.Add(municipio);

            var cabecalhoBairro = new Label();
            cabecalhoBairro.SetBinding(Label.TextProperty, nameof(CargaHorariaViewModel.STRINGBAIRRO));
            layout.Children.Add(cabecalhoBairro);
            var bairro = new Entry { BindingContext = funcionario };
            bairro.SetBinding(Entry.TextProperty, nameof(ItemFuncionarios.bairro));
            layout.Children.Add(bairro);

            var selecionarFuncionario = new Button();
            selecionarFuncionario.SetBinding(Button.TextProperty, nameof(CargaHorariaViewModel.SELECIONARFUNCIONARIO));
            // Text and command come from the inherited context, and only the parameter is fixed to
            // this employee, so the command receives the record that was chosen.
            selecionarFuncionario.SetBinding(Button.CommandProperty, nameof(CargaHorariaViewModel.DadosFuncionarioItemTapped));
            selecionarFuncionario.CommandParameter = funcionario;
            layout.Children.Add(selecionarFuncionario);

            return layout;
        }
    }
}

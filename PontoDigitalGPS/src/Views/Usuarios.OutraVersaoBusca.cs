/*
 * Builds the user list page by creating its view model and setting it as the binding context. It
 * registers two property watchers: one reloads employees when the registration frame closes, the
 * other copies the form title into its label. It warns when there is no internet. Search results
 * are filtered by name, and for a supervisor profile also by the supervisor's own sector.
 */
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Usuarios : ContentPage
    {
        public Usuarios()
        {
            // The view model receives the page's Navigation so it can push or pop pages itself.
            UsuariosViewModel val = new UsuariosViewModel(Navigation);
            val.Opcao24=!val.FrameCadastroNovoUsuarioVisible; /// Tive que inverter por algum motivo o valor. Quando false mostra, quado true esconde.
            BindingContext = val;

            // Adiciona observerz na página de cadastro, para botão de voltar do celular buscar após exibir a página de cadastro.
            _ = new PropertyChangeAwaiter(val, "FrameCadastroNovoUsuarioVisible", (Func<Task<bool>>)(async delegate
              {
                  // Reloads only on the change that hides the frame, so opening the form does not
                  // trigger a search.
                  if (!val.FrameCadastroNovoUsuarioVisible)
                  {
                      await val.BuscarFuncionarios(byBotaoVoltarSistemaCelular: true);
                  }
                  return true;
              }));

            // Título da janela Cadastrar Usuário
            _ = new PropertyChangeAwaiter(val, "TituloNovoUsuario", (Func<Task<bool>>)(async delegate
              {
                  // The label is set from code here rather than through a binding.
                  TituloNovoUsuario.Text = val.TituloNovoUsuario;
                  return true;
              }));

            if (!Conexao.VerificarConexaoInternet())
            {
                // The alert is not awaited, so the constructor finishes while it shows.
                DisplayAlert("Alerta", "Sem conexão com a internet!", "Ok");
            }
        }

        public void OnSearchBarTextChanged(object sender, TextChangedEventArgs e)
        {
            // Clears the selection before the item source is replaced.
            FuncionariosCollection.SelectedItem = null;
            if (BindingContext is UsuariosViewModel usuariosViewModel)
            {
                string searchText = SearchBar.Text;
                List<Funcionarios> list = new List<Funcionarios>();
                // String.Contains is case-sensitive, so "ana" does not match "Ana". Only the
                // SUPERVISOR profile is also limited to one sector, looked up for each employee
                // checked.
                list = ((!Application.Current.Properties.ContainsKey("perfil") || !((string)Application.Current.Properties["perfil"] == Enum.Operador.SUPERVISOR.ToString())) 
                    ? (from p in usuariosViewModel.listaFuncionarios
                       where (p.Nome ?? "").Contains(searchText)
                       select p).ToList() 
                    : (from p in usuariosViewModel.listaFuncionarios
                       where (p.Nome ?? "").Contains(searchText) && p.Setor == getSetorUsuario()
                       select p).ToList());
                FuncionariosCollection.ItemsSource = list;
            }
        }

        /// <summary>
        /// Linear search of the global list by the stored CPF; returns an empty string when none
        /// matches.
        /// </summary>
        private string getSetorUsuario()
        {
            for (int i = 0; i < App.listaFuncionariosObj.Count; i++)
            {
                if (App.listaFuncionariosObj[i].CPF == Application.Current.Properties["cpf"].ToString())
                {
                    return App.listaFuncionariosObj[i].Setor.ToString();
                }
            }
            return string.Empty;
        }
    }
}

using System;
using Ponto_Digital_GPS.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.Servicos;
using System.Linq;
using Xamarin.Essentials;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Net.Http;
#if NETSTANDARD
using System.Net.Http.Json;
using System.Text.Json;
#endif

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Empresas : ContentPage
    {
        int executar = 1;
        Boolean BuscarFuncionarios;

        public Empresas()
        {
            InitializeComponent ();
        }


        private void Lista_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ItemEmpresas itemSelecionado = (ItemEmpresas)e.Item; //aqui retorno o obj selecionavel

            //exibe o o nome do item
            DisplayAlert("Item selecionado", itemSelecionado.fantasia, "Ok");

            App.Current.MainPage = new L_Nega();

        }
        protected override void OnAppearing()
        {
            LocalServices Rest = new LocalServices();

            if (BuscarFuncionarios) //So entra aqui depois que já buscou funcionarios
            {
                dados dadosDB = (new Servicos.AllDados()).Buscar();
                API api;
                    

                if (dadosDB != null)
                {
                    var appPath = "";

#if DEBUG
                    appPath = dadosDB.UrlServer;
#else
                    appPath = dadosDB.UrlServer + "/" + "ApiPD";
#endif

                    api = new API(appPath);
                    Task<Empresa[]> Task = api.getEmpresas(false);

                    Task.Wait();

                    if (Task == null || Task.Result.Length == 0)
                    {
                        Rest.EditHelper("Erro", "Empresa não cadastrada na nuvem ou internet indisponível(efetue o login em outro modo de uso)", "4"); // 4 = returnMain (Empresas) -> L_Nega();
                        
                        return;
                    }                
                   
                }
                


            }



            if (executar == 1) //Entra nessa página apenas se tiver passado na verificação inicial de versão/server
            {
                                                
                //Configura as opções Gerais
                Rest.Git.GetVersionFromDB();
                                
                Rest.getAppOptions();


                executar = 0;
                Carregando(true);

                DadosApp.ModeUso modo;

                BuscarFuncionarios = true;
                //Se for 1 buscar apenas funcionarios laocais, se não busca de tudo para se adaptar com as alterações
                modo = Convert.ToInt32(Application.Current.Properties["modoDeUso"]) == 1 ? DadosApp.ModeUso.buscarSomenteLocal : DadosApp.ModeUso.buscarTudoDaNuvem;

                // Recebendo a rota do funcionário por meio da URL
                var funcionarios = Rest.FindAllFuncionariosWithHisLocations(modo, false);

                if (funcionarios == null)//Quando dar muito erro no async e retornar como null, main.loadwithouthandle vai tentar carregar absolutamente	tudo e ela retornará o codigo de ERRO 2
                {
                    Application.Current.Properties["BuscaFuncionario"] = "2";
                    Rest.Main.loadWithoutHandle();
                }
                else if (funcionarios.Count == 0)//Erro padrão					
                {
                    Application.Current.Properties["BuscaFuncionario"] = "1";
                    Rest.Main.loadWithoutHandle();
                }
                else
                {

                    //Caso for um camarada que possui PIN (Pontos Manuais Validados), coloquei para não ser alterado, porque em funcionarios locais
                    //aparece NULL na quantidade, por mais que seja feita tentantiva de alteração dela. Qual funcionário de ponto manual vai ser muito
                    //preenchido? Não acredito que seja normal.
                    foreach (var fun in funcionarios)
                    {
                        if (fun.pin == null)
                            fun.qtd_pontos = 0;
                    }


                    Xamarin.Forms.Application.Current.Properties["funcionarios"] = JsonConvert.SerializeObject(funcionarios);
                    Rest.Main.InfoConfig = Rest.Main.InfoConfig.OrderByDescending(s => s.ID).ToList();
                    Xamarin.Forms.Application.Current.Properties["infoConfig"] = JsonConvert.SerializeObject(Rest.Main.InfoConfig);
                    Application.Current.Properties["BuscaFuncionario"] = "0";
                    Rest.Main.loadWithoutHandle();
                }


            }
        }

    }
}

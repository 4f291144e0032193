#pragma warning disable 1591

namespace Ponto_Digital_GPS.Views {
    
    
    public partial class Empresas : global::Xamarin.Forms.ContentPage {
        
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(Empresas));
            FrameBuscaEmpresas = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>(this, "FrameBuscaEmpresas");
            StackBuscaEmpresas = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "StackBuscaEmpresas");
            TxtBuscaEmpresas = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "TxtBuscaEmpresas");
            FrameItensEmpresas = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>(this, "FrameItensEmpresas");
            ListaItemsEmpresas = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.CollectionView>(this, "ListaItemsEmpresas");
            FrameDadosEmpresas = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>(this, "FrameDadosEmpresas");
            ListaItemsDadosEmpresas = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.CollectionView>(this, "ListaItemsDadosEmpresas");
            FrameCadastrarEmpresa = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>(this, "FrameCadastrarEmpresa");
            OptTipoPessoa = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Switch>(this, "OptTipoPessoa");
            TxtRazaoSocial = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "TxtRazaoSocial");
            TxtCNPJ = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "TxtCNPJ");
            TxtFantasia = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "TxtFantasia");
            TxtTelefone = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "TxtTelefone");
            TxtResponsavel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "TxtResponsavel");
            TxtCEP = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "TxtCEP");
            TxtLogradouro = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "TxtLogradouro");
            TxtBairro = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "TxtBairro");
            TxtNumero = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "TxtNumero");
            TxtMunicipio = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "TxtMunicipio");
            ComboEstado = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>(this, "ComboEstado");
            CMDSalvarEmpresa = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>(this, "CMDSalvarEmpresa");
            ApplyBindings();
        }
        
        private void ApplyBindings() {
            FrameBuscaEmpresas.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "FrameBuscaEmpresasVisible");
            ListaItemsEmpresas.SetBinding(global::Xamarin.Forms.ItemsView.ItemsSourceProperty, "ListaItemsEmpresas");
            FrameDadosEmpresas.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "FrameDadosEmpresaVisible");
            ListaItemsDadosEmpresas.SetBinding(global::Xamarin.Forms.ItemsView.ItemsSourceProperty, "ListaItemsdadosEmpresas");
            FrameCadastrarEmpresa.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "FrameCadastroNovoEmpresaVisible");
        }
    }
}

#pragma warning restore 1591

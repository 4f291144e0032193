using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using SkiaSharp;
using QRCoder;
using System.IO;
using Ponto_Digital_GPS.Services;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using System.Net.Http;
using Plugin.NFC;
using System.Text.RegularExpressions;

using Xamarin.Forms;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using Ponto_Digital_GPS.ViewModels;

namespace Ponto_Digital_GPS.Views
{
    public partial class Opcoes : ContentPage
    {
#if OUTRA_VERSAO
        public Opcoes()
        {
            InitializeComponent();
            
        }
#endif

        #region Layout

        private Opcoes OpcoesPage;
        private Frame FrameOpcoes;
        private Button CmdSalvar;
        private Button CmdLogoff;
        private Switch chkhabilitareconhecimento;
        private Switch chkhabilitaQRCODE;
        private Switch chkhabilitabiometria;
        private Grid StackFaceIDIOS;
        private Switch chkhabilitafaceid;
        private Switch chkhabilitabarras;
        private Frame FrameNFC;
        private Switch chkhabilitaNFC;
        private Switch chkfotografaponto;
        private ImageButton CmdPremium1;
        private Switch chkquadrante;
        private Frame FrameSincronizar;
        private ImageButton CmdSincronizar;
        private Switch chksincroniaautomatica;
        private Frame FrameTipoExporta;
        private RadioButton OptHTML;
        private RadioButton OptPDF;
        private RadioButton OptPNG;
        private Frame FrameSMTP;
        private ImageButton CmdPremium;
        private Switch Optservidorsmtp;
        private Frame FrameServidorSMTP;
        private Entry ServerAddressEntry;
        private Entry PortEntry;
        private Entry UsernameEntry;
        private Entry PasswordEntry;
        private Entry RemetenteEntry;
        private ImageButton CmdEnviaEmailTeste;
        private Frame FrameEmailDestino;
        private Entry TxtEmailDestino;
        private Slider minutosSlider;
        private Frame FrameConfiguranaNuvem;
        private Button CmdRestaurarDadosServidor;
        private Button CmdSalvarDadosServidor;
        private Button CmdApagarDados;
        private Frame FrameLicenciado;
        private Label LblVersaoGeralApp;
        private Label LblRAZAOSOCIALEMPRESA;
        private Label LblCNPJEMPRESA;
        private Label Lblcodusuario;
        private Label Lblnomeusuario;
        private ImageButton CMDLogoCarbon;

        private void InitializeComponent()
        {
            OpcoesPage = this;
            Title = "CONFIGURAÇÕES";
            BindingContext = new TradutorViewModel();

            //Botões Salvar e Trocar Usuário
            CmdSalvar = new Button
            {
                CornerRadius = 20,
                IsVisible = true,
                BorderColor = Color.White,
                BorderWidth = 2,
                Margin = new Thickness(0, 3, 0, 0),
                HeightRequest = 40,
                WidthRequest = 40,
                BackgroundColor = Color.DarkGreen,
                TextColor = Color.White
            };
            Grid.SetRow(CmdSalvar, 0);
            Grid.SetColumn(CmdSalvar, 0);
            CmdSalvar.SetBinding(Button.TextProperty, "SALVAREVOLTAR");
            CmdSalvar.Clicked += CmdSalvar_Clicked;

            CmdLogoff = new Button
            {
                CornerRadius = 20,
                BorderColor = Color.White,
                BorderWidth = 2,
                IsVisible = true,
                Margin = new Thickness(0, 3, 0, 0),
                HeightRequest = 40,
                WidthRequest = 40,
                BackgroundColor = Color.DarkBlue,
                TextColor = Color.White
            };
            Grid.SetRow(CmdLogoff, 0);
            Grid.SetColumn(CmdLogoff, 0);
            CmdLogoff.SetBinding(Button.TextProperty, "TROCARDEUSUARIO");
            CmdLogoff.Clicked += CmdLogoff_Clicked;

            var pilhaBotoes = new StackLayout();
            pilhaBotoes.Children.Add(CmdSalvar);
            pilhaBotoes.Children.Add(CmdLogoff);

            //Opções da Coleta de Ponto
            var tituloColeta = new Label
            {
                Text = "Opções da Coleta de Ponto",
                TextColor = Color.DarkGreen,
                TextTransform = TextTransform.Uppercase,
                HorizontalTextAlignment = TextAlignment.Center
            };

            var rotuloReconhecimento = CriaRotuloOpcao();
            rotuloReconhecimento.Text = "Reconhecimento Facial (BETA)";
            chkhabilitareconhecimento = CriaChaveOpcao(2);
            var linhaReconhecimento = CriaLinhaOpcao(0, false, rotuloReconhecimento, "logocarbonfacefinal_480.png", chkhabilitareconhecimento);

            var rotuloQRCODE = CriaRotuloOpcao();
            rotuloQRCODE.Text = "Leitura de QRCODE";
            chkhabilitaQRCODE = CriaChaveOpcao(2);
            var linhaQRCODE = CriaLinhaOpcao(0, true, rotuloQRCODE, "qrcode.png", chkhabilitaQRCODE);

            var rotuloBiometria = CriaRotuloOpcao();
            rotuloBiometria.SetBinding(Label.TextProperty, "BIOMETRIA");
            chkhabilitabiometria = CriaChaveOpcao(2);
            var linhaBiometria = CriaLinhaOpcao(1, true, rotuloBiometria, "icon_biometriaok.png", chkhabilitabiometria);

            var rotuloFaceID = CriaRotuloOpcao();
            rotuloFaceID.Text = "FACE ID";
            chkhabilitafaceid = CriaChaveOpcao(2);
            StackFaceIDIOS = CriaLinhaOpcao(2, false, rotuloFaceID, "face_id.png", chkhabilitafaceid);

            var rotuloBarras = CriaRotuloOpcao();
            rotuloBarras.SetBinding(Label.TextProperty, "SENHAOUCODIGODEBARRAS");
            chkhabilitabarras = CriaChaveOpcao(2);
            var linhaBarras = CriaLinhaOpcao(3, true, rotuloBarras, "barcode.png", chkhabilitabarras);

            //NFC
            var rotuloNFC = CriaRotuloOpcao();
            rotuloNFC.SetBinding(Label.TextProperty, "APROXIMACAONFC");
            var molduraIconeNFC = new Frame
            {
                Padding = new Thickness(2),
                CornerRadius = 20,
                WidthRequest = 30,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.DarkBlue,
                Content = new Image { Source = "nfc_white.png", WidthRequest = 30, HeightRequest = 30 }
            };
            Grid.SetColumn(molduraIconeNFC, 1);
            chkhabilitaNFC = CriaChaveOpcao(2);
            chkhabilitaNFC.Toggled += chkhabilitaNFC_Toggled;
            var gradeNFC = new Grid();
            gradeNFC.Children.Add(rotuloNFC);
            gradeNFC.Children.Add(molduraIconeNFC);
            gradeNFC.Children.Add(chkhabilitaNFC);
            FrameNFC = new Frame
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                Content = gradeNFC
            };
            Grid.SetRow(FrameNFC, 4);

            var rotuloFoto = CriaRotuloOpcao();
            rotuloFoto.SetBinding(Label.TextProperty, "FOTOGRAFARAOMARCAROPONTO");
            chkfotografaponto = CriaChaveOpcao(2);
            var linhaFoto = CriaLinhaOpcao(5, true, rotuloFoto, "camera_redondo.png", chkfotografaponto);
            CmdPremium1 = new ImageButton
            {
                IsVisible = false,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Source = "premium.png",
                WidthRequest = 160,
                HeightRequest = 40
            };
            Grid.SetColumn(CmdPremium1, 2);
            CmdPremium1.Clicked += CmdPremium_Clicked;
            linhaFoto.Children.Add(CmdPremium1);

            var rotuloQuadrante = CriaRotuloOpcao();
            rotuloQuadrante.Text = "Verificar Quadrantes Permitidos";
            chkquadrante = CriaChaveOpcao(2);
            var linhaQuadrante = CriaLinhaOpcao(6, true, rotuloQuadrante, "quadrante.png", chkquadrante);

            //Sincronização
            var rotuloSincronizar = new Label { HorizontalTextAlignment = TextAlignment.Center };
            rotuloSincronizar.SetBinding(Label.TextProperty, "SINCRONIZARDADOS");
            CmdSincronizar = new ImageButton
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent,
                Source = "sincronizar.png",
                WidthRequest = 40,
                HeightRequest = 40
            };
            CmdSincronizar.Clicked += CmdSincronizar_Clicked;
            var rotuloSincroniaAutomatica = CriaRotuloOpcao();
            rotuloSincroniaAutomatica.HorizontalOptions = LayoutOptions.End;
            rotuloSincroniaAutomatica.SetBinding(Label.TextProperty, "SINCRONIAAUTOMATICA");
            chksincroniaautomatica = CriaChaveOpcao(1);
            var gradeSincroniaAutomatica = new Grid();
            gradeSincroniaAutomatica.Children.Add(rotuloSincroniaAutomatica);
            gradeSincroniaAutomatica.Children.Add(chksincroniaautomatica);
            var pilhaSincronizar = new StackLayout();
            pilhaSincronizar.Children.Add(rotuloSincronizar);
            pilhaSincronizar.Children.Add(CmdSincronizar);
            pilhaSincronizar.Children.Add(gradeSincroniaAutomatica);
            FrameSincronizar = new Frame
            {
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                IsVisible = false,
                Content = pilhaSincronizar
            };

            var pilhaColeta = new StackLayout { Margin = new Thickness(0) };
            pilhaColeta.Children.Add(tituloColeta);
            pilhaColeta.Children.Add(linhaReconhecimento);
            pilhaColeta.Children.Add(linhaQRCODE);
            pilhaColeta.Children.Add(linhaBiometria);
            pilhaColeta.Children.Add(StackFaceIDIOS);
            pilhaColeta.Children.Add(linhaBarras);
            pilhaColeta.Children.Add(FrameNFC);
            pilhaColeta.Children.Add(linhaFoto);
            pilhaColeta.Children.Add(linhaQuadrante);
            pilhaColeta.Children.Add(FrameSincronizar);
            var molduraColeta = new Frame
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(5),
                BackgroundColor = Color.LightBlue,
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = 20,
                Content = pilhaColeta
            };

            //Formato de exportação
            var rotuloExporta = new Label
            {
                Margin = new Thickness(0),
                TextColor = Color.DarkGreen,
                TextTransform = TextTransform.Uppercase,
                HorizontalTextAlignment = TextAlignment.Center
            };
            rotuloExporta.SetBinding(Label.TextProperty, "INFOFORMATOEXPORTACAO");
            OptHTML = CriaOpcaoExporta("HTML -> Página WEB", true);
            OptPDF = CriaOpcaoExporta("PDF -> Documento", false);
            OptPNG = CriaOpcaoExporta("PNG -> Imagem ", false);
            var pilhaExporta = new StackLayout { Margin = new Thickness(5) };
            pilhaExporta.Children.Add(rotuloExporta);
            pilhaExporta.Children.Add(OptHTML);
            pilhaExporta.Children.Add(OptPDF);
            pilhaExporta.Children.Add(OptPNG);
            FrameTipoExporta = new Frame
            {
                HorizontalOptions = LayoutOptions.Center,
                IsVisible = false,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.LightBlue,
                Margin = new Thickness(5),
                CornerRadius = 20,
                Content = pilhaExporta
            };

            //Envio de comprovante por email
            var gradeEmail = new Grid();
            gradeEmail.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gradeEmail.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gradeEmail.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gradeEmail.Children.Add(new Image { Source = "email.png", WidthRequest = 30, HeightRequest = 30 });
            var rotuloComprovante = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                TextColor = Color.DarkGreen,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                TextTransform = TextTransform.Uppercase,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(rotuloComprovante, 1);
            rotuloComprovante.SetBinding(Label.TextProperty, "ENVIARCOMPROVANTEPONTO");
            gradeEmail.Children.Add(rotuloComprovante);
            CmdPremium = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Source = "premium.png",
                WidthRequest = 80,
                HeightRequest = 40
            };
            Grid.SetColumn(CmdPremium, 2);
            CmdPremium.Clicked += CmdPremium_Clicked;
            gradeEmail.Children.Add(CmdPremium);

            var rotuloInfoSMTP = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                TextColor = Color.DarkGreen,
                TextTransform = TextTransform.Uppercase,
                HorizontalTextAlignment = TextAlignment.Start
            };
            rotuloInfoSMTP.SetBinding(Label.TextProperty, "INFOSERVIDROSMTP");

            Optservidorsmtp = new Switch
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 0, 0, 0),
                OnColor = Color.DarkBlue,
                ThumbColor = Color.Gray,
                IsToggled = false
            };
            Optservidorsmtp.Toggled += Optservidorsmtp_Toggled;

            //Servidor SMTP
            var tituloServidorSMTP = new Label
            {
                TextColor = Color.DarkGreen,
                TextTransform = TextTransform.Uppercase,
                HorizontalTextAlignment = TextAlignment.Center
            };
            tituloServidorSMTP.SetBinding(Label.TextProperty, "CONFIGURACAOSERVIDORSMTP");
            var rotuloEndereco = new Label();
            rotuloEndereco.SetBinding(Label.TextProperty, "ENDERECOSERVIDOR");
            ServerAddressEntry = new Entry { Text = "" };
            ServerAddressEntry.SetBinding(Entry.PlaceholderProperty, "ENDERECOSERVIDOR");
            var rotuloPorta = new Label();
            rotuloPorta.SetBinding(Label.TextProperty, "STRINGPORTA");
            PortEntry = new Entry { Placeholder = "587", Keyboard = Keyboard.Numeric, Text = "587" };
            var rotuloUsuario = new Label();
            rotuloUsuario.SetBinding(Label.TextProperty, "NOMEDEUSUARIO");
            UsernameEntry = new Entry { Text = "" };
            UsernameEntry.SetBinding(Entry.PlaceholderProperty, "NOMEDEUSUARIO");
            var rotuloSenha = new Label();
            rotuloSenha.SetBinding(Label.TextProperty, "STRINGSENHA");
            PasswordEntry = new Entry { Text = "", IsPassword = true };
            PasswordEntry.SetBinding(Entry.PlaceholderProperty, "STRINGSENHA");
            var rotuloRemetente = new Label();
            rotuloRemetente.SetBinding(Label.TextProperty, "ENDERECOREMETENTE");
            RemetenteEntry = new Entry { Text = "" };
            RemetenteEntry.SetBinding(Entry.PlaceholderProperty, "ENDERECOREMETENTE");
            CmdEnviaEmailTeste = new ImageButton
            {
                Source = "email.png",
                HeightRequest = 40,
                WidthRequest = 40,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center
            };
            CmdEnviaEmailTeste.Clicked += CmdEnviaEmailTeste_Clicked;
            var rotuloTestar = new Label { Text = "Clique para Testar", HorizontalTextAlignment = TextAlignment.Center };

            TxtEmailDestino = new Entry { Text = "" };
            var pilhaEmailDestino = new StackLayout { Orientation = StackOrientation.Horizontal };
            pilhaEmailDestino.Children.Add(new Label { Text = "Email Destino:", VerticalOptions = LayoutOptions.Center });
            pilhaEmailDestino.Children.Add(TxtEmailDestino);
            FrameEmailDestino = new Frame
            {
                Margin = new Thickness(10),
                IsVisible = false,
                CornerRadius = 20,
                Content = pilhaEmailDestino
            };

            var pilhaServidorSMTP = new StackLayout();
            pilhaServidorSMTP.Children.Add(tituloServidorSMTP);
            pilhaServidorSMTP.Children.Add(rotuloEndereco);
            pilhaServidorSMTP.Children.Add(ServerAddressEntry);
            pilhaServidorSMTP.Children.Add(rotuloPorta);
            pilhaServidorSMTP.Children.Add(PortEntry);
            pilhaServidorSMTP.Children.Add(rotuloUsuario);
            pilhaServidorSMTP.Children.Add(UsernameEntry);
            pilhaServidorSMTP.Children.Add(rotuloSenha);
            pilhaServidorSMTP.Children.Add(PasswordEntry);
            pilhaServidorSMTP.Children.Add(rotuloRemetente);
            pilhaServidorSMTP.Children.Add(RemetenteEntry);
            pilhaServidorSMTP.Children.Add(CmdEnviaEmailTeste);
            pilhaServidorSMTP.Children.Add(rotuloTestar);
            pilhaServidorSMTP.Children.Add(FrameEmailDestino);
            FrameServidorSMTP = new Frame { IsVisible = false, Content = pilhaServidorSMTP };

            //Ajuste manual de horário
            var tituloAjuste = new Label
            {
                TextColor = Color.DarkGreen,
                TextTransform = TextTransform.Uppercase,
                HorizontalTextAlignment = TextAlignment.Center
            };
            tituloAjuste.SetBinding(Label.TextProperty, "AJUSTEMANUALDEHORARIO");
            var rotuloTempo = new Label { HorizontalTextAlignment = TextAlignment.Center };
            rotuloTempo.SetBinding(Label.TextProperty, "STRINGTEMPOEMMINUTOS");
            minutosSlider = new Slider { Minimum = -180, Maximum = 180, Value = 0 };
            minutosSlider.ValueChanged += minutosSlider_ValueChanged;
            var rotuloMinutos = new Label { HorizontalOptions = LayoutOptions.Center };
            rotuloMinutos.SetBinding(Label.TextProperty, new Binding("Value", stringFormat: "Minutes: {0:F0}", source: minutosSlider));
            var pilhaMinutos = new StackLayout { Margin = new Thickness(5) };
            pilhaMinutos.Children.Add(rotuloTempo);
            pilhaMinutos.Children.Add(minutosSlider);
            pilhaMinutos.Children.Add(rotuloMinutos);
            var pilhaAjuste = new StackLayout();
            pilhaAjuste.Children.Add(tituloAjuste);
            pilhaAjuste.Children.Add(pilhaMinutos);
            var molduraAjuste = new Frame
            {
                BackgroundColor = Color.LightBlue,
                CornerRadius = 20,
                Margin = new Thickness(5),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Content = pilhaAjuste
            };

            //Configurações na Nuvem
            var cabecalhoNuvem = new FlexLayout();
            cabecalhoNuvem.Children.Add(new Label { Text = "Configurações na Nuvem" });
            cabecalhoNuvem.Children.Add(new Image
            {
                Margin = new Thickness(10, 0, 10, 0),
                Source = "logo_carbon_redondo.png",
                HeightRequest = 15,
                WidthRequest = 15
            });
            CmdRestaurarDadosServidor = new Button
            {
                IsVisible = true,
                Margin = new Thickness(0, 3, 0, 0),
                Text = "RESTAURAR CONFIGURAÇÕES NA NUVEM",
                CornerRadius = 20,
                BackgroundColor = Color.Blue,
                TextColor = Color.White
            };
            Grid.SetRow(CmdRestaurarDadosServidor, 2);
            Grid.SetColumn(CmdRestaurarDadosServidor, 0);
            CmdRestaurarDadosServidor.Clicked += CmdRestaurarDadosServidor_Clicked;
            CmdSalvarDadosServidor = new Button
            {
                IsVisible = true,
                Margin = new Thickness(5),
                Text = "SALVAR CONFIGURAÇÕES NA NUVEM",
                CornerRadius = 20,
                BackgroundColor = Color.Salmon,
                TextColor = Color.White
            };
            Grid.SetRow(CmdSalvarDadosServidor, 2);
            Grid.SetColumn(CmdSalvarDadosServidor, 0);
            CmdSalvarDadosServidor.Clicked += CmdSalvarDadosServidor_Clicked;
            var pilhaNuvem = new StackLayout();
            pilhaNuvem.Children.Add(cabecalhoNuvem);
            pilhaNuvem.Children.Add(CmdRestaurarDadosServidor);
            pilhaNuvem.Children.Add(CmdSalvarDadosServidor);
            FrameConfiguranaNuvem = new Frame
            {
                IsVisible = true,
                BorderColor = Color.Black,
                BackgroundColor = Color.Transparent,
                CornerRadius = 20,
                Margin = new Thickness(10, 0, 10, 0),
                Content = pilhaNuvem
            };

            //Restaurar padrões de fábrica
            CmdApagarDados = new Button
            {
                FontSize = 12,
                IsVisible = true,
                BorderColor = Color.White,
                BorderWidth = 2,
                Margin = new Thickness(0, 3, 0, 0),
                HeightRequest = 40,
                WidthRequest = 40,
                CornerRadius = 20,
                BackgroundColor = Color.Red,
                TextColor = Color.White
            };
            Grid.SetRow(CmdApagarDados, 1);
            Grid.SetColumn(CmdApagarDados, 0);
            CmdApagarDados.SetBinding(Button.TextProperty, "RESTAURARPADROESDEFABRICA");
            CmdApagarDados.Clicked += CmdApagarDados_Clicked;

            //Licenciado
            LblVersaoGeralApp = new Label
            {
                Text = "Copyright Aurora Software© - Versão x.x.x",
                TextColor = Color.DarkBlue,
                Margin = new Thickness(0, 0, 20, 10),
                HorizontalTextAlignment = TextAlignment.Start
            };
            LblRAZAOSOCIALEMPRESA = new Label { TextColor = Color.Black, Text = "------------" };
            var linhaRazaoSocial = new FlexLayout();
            linhaRazaoSocial.Children.Add(new Label { Text = "Razão Social:", TextColor = Color.Gray });
            linhaRazaoSocial.Children.Add(LblRAZAOSOCIALEMPRESA);
            LblCNPJEMPRESA = new Label { TextColor = Color.Black, Text = "------------" };
            var linhaCNPJ = new FlexLayout();
            linhaCNPJ.Children.Add(new Label { Text = "CNPJ:", TextColor = Color.Gray });
            linhaCNPJ.Children.Add(LblCNPJEMPRESA);
            Lblcodusuario = new Label { Text = "", TextColor = Color.Black };
            Lblnomeusuario = new Label
            {
                Margin = new Thickness(5, 0, 0, 0),
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = "USUARIO",
                TextColor = Color.DarkBlue
            };
            var linhaUsuario = new FlexLayout();
            Grid.SetRow(linhaUsuario, 0);
            linhaUsuario.Children.Add(new Label { Text = "Usuário:  (", TextColor = Color.Black });
            linhaUsuario.Children.Add(Lblcodusuario);
            linhaUsuario.Children.Add(new Label { Text = ")", TextColor = Color.Black });
            linhaUsuario.Children.Add(Lblnomeusuario);
            CMDLogoCarbon = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                WidthRequest = 30,
                Source = "logo_carbon_redondo.png",
                HeightRequest = 30
            };
            CMDLogoCarbon.Clicked += CMDLogoCarbon_Clicked;
            var pilhaLicenciado = new StackLayout();
            pilhaLicenciado.Children.Add(LblVersaoGeralApp);
            pilhaLicenciado.Children.Add(new Label { Text = "LICENCIADO PARA:", TextColor = Color.Gray });
            pilhaLicenciado.Children.Add(linhaRazaoSocial);
            pilhaLicenciado.Children.Add(linhaCNPJ);
            pilhaLicenciado.Children.Add(linhaUsuario);
            pilhaLicenciado.Children.Add(CMDLogoCarbon);
            FrameLicenciado = new Frame
            {
                CornerRadius = 20,
                BackgroundColor = Color.White,
                Margin = new Thickness(10),
                Content = pilhaLicenciado
            };
            Grid.SetRow(FrameLicenciado, 1);

            var pilhaSMTP = new StackLayout();
            pilhaSMTP.Children.Add(gradeEmail);
            pilhaSMTP.Children.Add(rotuloInfoSMTP);
            pilhaSMTP.Children.Add(Optservidorsmtp);
            pilhaSMTP.Children.Add(FrameServidorSMTP);
            pilhaSMTP.Children.Add(molduraAjuste);
            pilhaSMTP.Children.Add(FrameConfiguranaNuvem);
            pilhaSMTP.Children.Add(CmdApagarDados);
            pilhaSMTP.Children.Add(FrameLicenciado);
            FrameSMTP = new Frame
            {
                CornerRadius = 20,
                Margin = new Thickness(10),
                BackgroundColor = Color.LightBlue,
                Content = pilhaSMTP
            };

            var pilhaInterna = new StackLayout();
            pilhaInterna.Children.Add(pilhaBotoes);
            pilhaInterna.Children.Add(molduraColeta);
            pilhaInterna.Children.Add(FrameTipoExporta);
            pilhaInterna.Children.Add(FrameSMTP);

            var pilhaPrincipal = new StackLayout();
            pilhaPrincipal.Children.Add(new ContentViewLogoPonto());
            pilhaPrincipal.Children.Add(pilhaInterna);

            FrameOpcoes = new Frame
            {
                IsVisible = true,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(10),
                CornerRadius = 20,
                Content = pilhaPrincipal
            };

            Content = new ScrollView { Content = FrameOpcoes };
        }

        private static Label CriaRotuloOpcao()
        {
            return new Label
            {
                Margin = new Thickness(10, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 14,
                TextColor = Color.Black
            };
        }

        private static Switch CriaChaveOpcao(int coluna)
        {
            var chave = new Switch
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 0, 0, 0),
                OnColor = Color.DarkBlue,
                ThumbColor = Color.Gray
            };
            Grid.SetColumn(chave, coluna);
            return chave;
        }

        private static Grid CriaLinhaOpcao(int linha, bool visivel, Label rotulo, string icone, Switch chave)
        {
            var grade = new Grid { IsVisible = visivel };
            Grid.SetRow(grade, linha);
            var imagem = new Image { Source = icone, WidthRequest = 30, HeightRequest = 30 };
            Grid.SetColumn(imagem, 1);
            grade.Children.Add(rotulo);
            grade.Children.Add(imagem);
            grade.Children.Add(chave);
            return grade;
        }

        private static RadioButton CriaOpcaoExporta(string texto, bool marcado)
        {
            return new RadioButton
            {
                Content = texto,
                BackgroundColor = Color.Transparent,
                IsChecked = marcado,
                FontSize = 16,
                GroupName = "TipoExporta",
                TextColor = Color.Black
            };
        }

        #endregion
#if OUTRA_VERSAO

        private async void CmdSalvar_Clicked(object sender, EventArgs e)
        {

            try

            {
                DadosGeraisDAL rep = new DadosGeraisDAL();
                rep.AtualizaHabilitaRECONHECIMENTOFACIAL(chkhabilitareconhecimento.IsToggled);
                rep.AtualizaHabilitaGeraQRCODE(chkhabilitaQRCODE.IsToggled);
                rep.AtualizaHabilitaBIOMETRIA(chkhabilitabiometria.IsToggled);
                rep.AtualizaHabilitaFACEIDEONFC(chkhabilitafaceid.IsToggled);
                rep.AtualizaHabilitaNFC(chkhabilitaNFC.IsToggled);
                rep.AtualizaHabilitaPutSenhaouCodBarrasnaTelaBaterPonto(chkhabilitabarras.IsToggled);
                rep.AtualizaHabilitaEnviaFotoBaterPonto(chkfotografaponto.IsToggled);

                rep.AtualizaHabilitaValidaQuadrente(chkquadrante.IsToggled);
                rep.AtualizaHabilitaSincronia(chksincroniaautomatica.IsToggled);


                rep.AtualizaBATIDAPONTOMINUTOSANTESDEPOIS((int)Math.Round(minutosSlider.Value));


                //Pegar estado atual da UI
                bool habilitarFormatoPDF = tipoexporta(1);
                bool habilitarFormatoHTML = tipoexporta(2);
                bool habilitarFormatoPNG = tipoexporta(3);
                //Atualizar Banco
                rep.AtualizaHabilitaPDF(habilitarFormatoPDF);
                rep.AtualizaHabilitaHTML(habilitarFormatoHTML);
                rep.AtualizaHabilitaPNG(habilitarFormatoPNG);

                rep.AtualizaFormatoExportacao(1, habilitarFormatoPDF);
                rep.AtualizaFormatoExportacao(2, habilitarFormatoHTML);
                rep.AtualizaFormatoExportacao(3, habilitarFormatoPNG);

                bool habilitarEnvioEmailPonto = constroemailenviador_switch.IsToggled;
                rep.AtualizaHabilitaEnvioEmailPonto(habilitarEnvioEmailPonto);

                if (config == null)
                {
                    AlertaUsuario al = new AlertaUsuario();
                    await al.mensagem("Sem Servidore", "Não foram encontrados dados de configurações do servidor SMTP. É necessário efetuar o download dos dados do servidor antes de salvar.");

                    return;
                }
                config.SMTPServicoemailhabilitado = habilitarEnvioEmailPonto;


                config.Servidoraddress = ServerAddressEntry.Text;
                config.Endereco = ServerAddressEntry.Text;
                config.SMTPEndereco = ServerAddressEntry.Text;

                config.Enderecoremetente = RemetenteEntry.Text;
                config.SMTPEnderecoRemetente = RemetenteEntry.Text;

                config.Portaservidor = int.Parse(PortEntry.Text);
                config.SMTPNumeroPorta = int.Parse(PortEntry.Text);

                config.Username = UsernameEntry.Text;
                config.SMTPUsuario = UsernameEntry.Text;

                config.Password = PasswordEntry.Text;
                config.SMTPSenha = PasswordEntry.Text;

                rep.AtualizaMeuServidorConfig(config);

                rep.AtualizaSincroniaAutomaticaPadrao(chksincroniaautomatica.IsToggled);





                AlertaUsuario a = new AlertaUsuario();

                await a.mensagem("Salvando", "Salvando as configurações");
                Navigation.PopModalAsync();

            }
            catch (Exception r)
            {
                AlertaUsuario al = new AlertaUsuario();
                await al.mensagem("Erro", $"Ocorreu um erro ao salvar as configurações.{r.Message}");
                return;
            }

        }

        bool tipoexporta(int formato)
        {
            switch (formato)
            {
                case 1:
                    if (OptPDF.IsChecked)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                case 2:
                    if (OptHTML.IsChecked)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case 3:
                    if (OptPNG.IsChecked)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }

            }
            return false;
        }
        public Configuracoesservidornuvem config { get; set; }

        private async void chkhabilitaNFC_Toggled(object sender, ToggledEventArgs e)
        {
            await Task.Yield();

            bool src = e.Value;
            if (!src)
            {
                return;
            }
            if (CrossNFC.Current.IsAvailable)
            {
                if (!CrossNFC.Current.IsEnabled)
                {
                    await CrossNFC.Current.OpenSettingsAsync();
                    chkhabilitaNFC.IsToggled = false;
                    return;
                }
                if (e.Value && !CrossNFC.Current.IsEnabled)
                {

                    chkhabilitaNFC.IsToggled = false;
                    await CrossNFC.Current.OpenSettingsAsync();
                    await Task.Yield();
                }
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Aviso", "NFC não habilitado em seu dispositivo ou não disponível em tela de ponto digital", "OK");
                chkhabilitaNFC.IsToggled = false;
                return;
            }
            CodigoUsuarioAtivo repcodigousuario = new CodigoUsuarioAtivo();
            DadosGeraisDAL dadosGeraisDAL = new DadosGeraisDAL();

            var rep = new UsuarioDAL();


            var lista = dadosGeraisDAL.GetUsuarioAtivo(repcodigousuario.GetCodigoUsuarioAtivo());

            foreach (var item in lista)
            {
                if (item.nfcserialnumberid == "")
                {
                    if (chkhabilitaNFC.IsToggled)
                    {
                        NfcTag tagInfo;

                        try
                        {
                            await Application.Current.MainPage.DisplayAlert("Ler TAG NFC", "Aproxime o cartão NFC ao sensor", "OK");

                            var liga = CrossNFC.Current;
                            liga.StartListening();
                            tagInfo = await CrossNFC.Current.ReadTagAsync();


                            string serialstr = BitConverter.ToString(tagInfo.Identifier).Replace("-", string.Empty);

                            var tabelaUsuarios = rep.GetAllUsuarios();
                            string codusuariostr = "";

                            

                            foreach (var itemlista in tabelaUsuarios)
                            {
                                
                                if (itemlista.nfcserialnumberid == null)
                                {
                                    itemlista.nfcserialnumberid = "";
                                }
                                if (itemlista.nfcserialnumberid != "")
                                {
                                    if (itemlista.nfcserialnumberid == serialstr)
                                    {
                                        codusuariostr = itemlista.nomeusuario;
                                        break;
                                    }
                                }
                            }

                            if (codusuariostr != "")
                            {
                                await Application.Current.MainPage.DisplayAlert("Erro", $"Esta TAG NFC já esta cadastrada com o usuário {codusuariostr}", "OK");
                                chkhabilitaNFC.IsToggled = false;
                                return;
                            }


                            string placeholder = "Nome da TAG. Ex.: Cartão Vermelho";
                            string userName = await Application.Current.MainPage.DisplayPromptAsync(
                                "Dar um apelido ao cartão", "Informe o nome para esta TAG.",
                                accept: "Salvar",
                                cancel: "Cancelar",
                                placeholder: placeholder,
                                maxLength: 30,
                                keyboard: Keyboard.Text);

                            if (string.IsNullOrEmpty(userName) || userName[0] == ' ')
                            {
                                userName = "";
                            }

                            dadosGeraisDAL.AtualizaNFCIIdUsuarioAtivo(repcodigousuario.GetCodigoUsuarioAtivo(), serialstr);
                            dadosGeraisDAL.AtualizaNFCNomeExibicaoAtivo(repcodigousuario.GetCodigoUsuarioAtivo(), userName);
                            await Application.Current.MainPage.DisplayAlert("Aviso", "TAG NFC Cadastrada com Sucesso", "OK");
                            chkhabilitaNFC.IsToggled = true;
                        }
                        catch (Exception r)
                        {
                            chkhabilitaNFC.IsToggled = false;
                            await Application.Current.MainPage.DisplayAlert("ERRO", $"Ocorreu um erro ao efetuar a leitura da NFC.", "OK");
                        }

                    }

                }

            }

        }


        public List<Class_ModeloFotos> ListaBioGravada { get; set; }

        public async void CmdEnviaEmailTeste_Clicked(object sender, EventArgs e)
        {

            AlertaUsuario al = new AlertaUsuario();
            await al.mensagem("Em Implantação", "Google e Microsoft irão mudar a forma de envio de emails a partir de maio de 2022.\n\n O APP será atualizado quando estas alterações forem efetuadas.");
            return;
        }



        //Cria Imagem
        public static async Task<byte[]> CreateQRCode(string value, int size = 512)
        {
            using var skBitmap = new SKBitmap(size, size);

            using var skCanvas = new SKCanvas(skBitmap);

            var qrEncoder = new QRCodeGenerator();
            var qrPayload = qrEncoder.CreateQrCode(value, QRCodeGenerator.ECCLevel.M);
            var qrCode = new PngByteQRCode(qrPayload);


            // Draw your bitmap at position 0, 0 of your canvas.
            using var qrBitmap = SKBitmap.Decode(qrCode.GetGraphic(20));
            skCanvas.DrawBitmap(qrBitmap, 0, 0);

            using var ms = new MemoryStream();
            using var dadosPng = skBitmap.Encode(SKEncodedImageFormat.Png, 100);
            dadosPng.SaveTo(ms);
            return ms.ToArray();
        }


        #region Gerador de Email

        public async Task<bool> ValidateEmail(string emailadress)
        {
            if (string.IsNullOrEmpty(emailadress))
            {
                return false;
            }
            if (!emailadress.Contains("@"))
            {
                await Task.Yield();
                return false;
            }


            string pattern = @"^([0-9a-zA-Z]" +
                @"([\+\-_\.][0-9a-zA-Z]+)*" +
                @")+" +
                @"@(([0-9a-zA-Z][-\w_]*[0-9a-zA-Z]\.)+" +
                @"[a-zA-Z]{2,19})$";
            Regex reg = new Regex(pattern);
            return reg.IsMatch(emailadress);
        }

        private async void CmdSalvarDadosServidor_Clicked(object sender, EventArgs e)
        {
            bool emailok = await ValidateEmail(UsernameEntry.Text);
            if (emailok == false)
            {
                AlertaUsuario al = new AlertaUsuario();
                await al.mensagem("Usuário/Email Inválido", "");
                return;
            }

            bool email2ok = await ValidateEmail(RemetenteEntry.Text);
            if (email2ok == false)
            {
                AlertaUsuario al = new AlertaUsuario();
                await al.mensagem("Email Remetente Inválido", "");
                return;
            }


            string enviaremail = "Existe um ou mais erros em sua configuração. Deseja salvar as configurações do Servidor SMTP?\n\n";
            if (TxtEmailDestino.Text == "")
            {
                enviaremail = enviaremail + "Email Destino não foi definido\n";
            }
            if (ServerAddressEntry.Text == "")
            {
                enviaremail = enviaremail + "Endereco do servidor SMTP não foi definido\n";
            }
            if (PortEntry.Text == "")
            {
                enviaremail = enviaremail + "Porta de comunicação do SMTP não definida\n";
            }
            if (UsernameEntry.Text == "")
            {
                enviaremail = enviaremail + "Usuario não definido\n";
            }
            if (PasswordEntry.Text == "")
            {
                enviaremail = enviaremail + "Senha de seu usuário não definida\n";
            }
            if (RemetenteEntry.Text == "")
            {
                enviaremail = enviaremail + "Endereço do endereço de envio não definido\n";
            }
            enviaremail = enviaremail + "\n\nSalvar as Configurações SMTP?";

            //Verifica se tem Servidor SMTP Configurado
            if (TxtEmailDestino.Text == "" || ServerAddressEntry.Text == "" || PortEntry.Text == "" || UsernameEntry.Text == "" || PasswordEntry.Text == "" || RemetenteEntry.Text == "")
            {
                bool answer2 = await Application.Current.MainPage.DisplayAlert("Confirmar", enviaremail, "Sim", "Não");
                if (answer2)
                {
                    //Salva Configurações SMTP
                    DadosGeraisDAL rep = new DadosGeraisDAL();
                    CopiaDadosSMTPParaConfig(rep);
                    rep.AtualizaMeuServidorConfig(config);

                    DadosGeraisDAL repdash = new DadosGeraisDAL();
                    AlertaUsuario al = new AlertaUsuario();
                    await al.mensagem("Salvando", "Dados salvos com sucesso.");
                    repdash.AtualizaHabilitaEnvioEmailPonto(false);
                    constroemailenviador_switch.ThumbColor = Color.OrangeRed;
                    constroemailenviador_switch.IsToggled = false;
                    return;
                }
                else
                {
                    constroemailenviador_switch.ThumbColor = Color.OrangeRed;
                    constroemailenviador_switch.IsToggled = false;
                    return;
                }
            }

            try
            {

                //Salva Configurações SMTP
                DadosGeraisDAL rep = new DadosGeraisDAL();
                CopiaDadosSMTPParaConfig(rep);
                rep.AtualizaMeuServidorConfig(config);

                DadosGeraisDAL repdash = new DadosGeraisDAL();
                AlertaUsuario al = new AlertaUsuario();
                await al.mensagem("Salvando", "Dados salvos com sucesso.");
                repdash.AtualizaHabilitaEnvioEmailPonto(true);
                constroemailenviador_switch.ThumbColor = Color.Green;

                CrossSettings.Current.AddOrUpdateValue("EMailsalvaconfig", UsernameEntry.Text);
                CrossSettings.Current.AddOrUpdateValue("Senhasalvaconfig", PasswordEntry.Text);
                CrossSettings.Current.AddOrUpdateValue("Adressalvaconfig", RemetenteEntry.Text);


                GeraEmail(1, TxtEmailDestino.Text);
            }
            catch (Exception r)
            {
                AlertaUsuario al = new AlertaUsuario();
                await al.mensagem("Erro", r.Message);
                return;
            }
            return;
        }

        private void CopiaDadosSMTPParaConfig(DadosGeraisDAL rep)
        {
            if (config == null)
            {
                config = rep.GetMeuServidorConfig();
            }
            if (config == null)
            {
                return;
            }
            config.Servidoraddress = ServerAddressEntry.Text;
            config.Endereco = ServerAddressEntry.Text;
            config.SMTPEndereco = ServerAddressEntry.Text;
            config.Enderecoremetente = RemetenteEntry.Text;
            config.SMTPEnderecoRemetente = RemetenteEntry.Text;
            if (int.TryParse(PortEntry.Text, out int porta))
            {
                config.Portaservidor = porta;
                config.SMTPNumeroPorta = porta;
            }
            config.Username = UsernameEntry.Text;
            config.SMTPUsuario = UsernameEntry.Text;
            config.Password = PasswordEntry.Text;
            config.SMTPSenha = PasswordEntry.Text;
        }
        #endregion


        #region COMPARTILHAMENTO

        //Compartilha COMPARTILHAR
        public async void mostrar(string caminho)
        {
            try
            {
                await Share.RequestAsync(new ShareFileRequest
                {
                    Title = "Compartilhar Ponto Digital",
                    File = new ShareFile(caminho)
                });
            }
            catch (Exception ex)
            {
                AlertaUsuario al = new AlertaUsuario();
                await al.mensagem("Erro", ex.ToString());
                return;
            }


        }

        #endregion

        public async void CmdRelatorios_Clicked(object sender, EventArgs e)
        {

            var btn = sender as Button;

            switch (btn.StyleId)
            {
                case "FacialIOS":
                    AlertaSair("teste", "debug ios");
                    break;

                default:
                    await Application.Current.MainPage.DisplayAlert("Em Atualicação", "Esta funcionalidade estará disponível em breve.", "OK");
                    break;
            }


        }

        public async void AlertaSair(string titulo, string mensagem)
        {
            bool answer2 = await Application.Current.MainPage.DisplayAlert(titulo, mensagem, "Comparilhar Relatorio", "Fechar");
            if (answer2)
            {


            }
        }


        public void minutosSlider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
        }

        private async void CmdLogoff_Clicked(object sender, EventArgs e)
        {

            AlertaUsuario a = new AlertaUsuario();
            await a.mensagem("Sair", "Voltando para tela de Login");
            await Navigation.PopModalAsync();
        }

        private async void CmdSincronizar_Clicked(object sender, EventArgs e)
        {
            await CheckAppVersion(1);

            await VerificaDatadoitservidor();
            if (!dataservidorverificada)
            {
                return;
            }

            if (string.IsNullOrEmpty(Plugin.Settings.CrossSettings.Current.GetValueOrDefault("NomedeUsuario", "cpfsemlogin")))
            {
                Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("NomedeUsuario", "cpfsemlogin");
                Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("SenhadeUsuario", "");
            }

            if (Plugin.Settings.CrossSettings.Current.GetValueOrDefault("NomedeUsuario", "") == "cpfsemlogin")
            {
                AlertaUsuario a = new AlertaUsuario();
                await a.mensagem("Usuario", "Efetue o login primeiro.");
                return;
            }

            CodigoUsuarioAtivo repcodigousuario = new CodigoUsuarioAtivo();
            DadosGeraisDAL repdadosgerais = new DadosGeraisDAL();

            if (repcodigousuario.GetCodigoUsuarioAtivo() == "")
            {
                AlertaUsuario a = new AlertaUsuario();
                await a.mensagem("Usuario", "Efetue o login primeiro.");
                return;
            }
            //Valida usuario

            //SE FOR UM USUARIO DEMO, BLOQUEIA O RESTANTE DO CÓDIGO.
            if (repcodigousuario.GetCodigoUsuarioAtivo() == "TESTEPONTO")
            {
                AlertaUsuario a = new AlertaUsuario();
                await a.mensagem("Usuario", "O usuário de testes não pode efetuar a sincronização.");
                return;
            }
            configservidor = repdadosgerais.GetMeuServidorConfig();

            var localServerURL = configservidor.ServerURLBase;
            Globals.BASE_URL = localServerURL;
            Globals.CompanyHTTPS = localServerURL;
            Globals.Company = localServerURL;
            Globals.Company = localServerURL;
            DownloadFilesTitulo df = new DownloadFilesTitulo
            {
                nomeporta = configservidor.Portaservidor,
                nomeservidorFTP = configservidor.ServidorFTP,
                nomeusuarioftp = configservidor.UsuarioFTP,
                nomesenhaftp = configservidor.SenhaFTP,
                nomepathftp = configservidor.Endereco
            };

            //Faz Download dos Pontos em JSON e cria em arquivo
            await df.DownloadProjectsPontos();

            //Faz Download do usuario logado
            await df.DownloadProjectsUsuario(repcodigousuario.GetCodigoUsuarioAtivo());

            //Verificar e incluir foto do ponto do servidor, somente n é feito download das anteriores para o dispositivo.
            //Monta Lista Comparando JSON com Tabela de Usuario
            await df.DownloadProjectsDadosWebPontoPendentes();

            await df.DownloadProjectsFotosPontoPendentes();

            await df.DownloadProjectseventosWEB(repcodigousuario.GetCodigoUsuarioAtivo());

            await df.DownloadProjectsProduto();

            await df.DownloadProjectsRelatorioPontoWEBCliente();

            await df.DownloadProjectsHorarioUsuario(repcodigousuario.GetCodigoUsuarioAtivo());


            //ENVIA FOTOS DO CELULAR PARA O SERVIDOR
            SendFiles sf = new SendFiles
            {
                nomeporta = configservidor.Portaservidor,
                nomeservidorFTP = configservidor.ServidorFTP,
                nomeusuarioftp = configservidor.UsuarioFTP,
                nomesenhaftp = configservidor.SenhaFTP,
                nomepathftp = configservidor.Endereco
            };
            await sf.Envia_FotosPendentes();


            //CONVIDADOS
            await df.DownloadProjectsConvidados();
            await sf.Envia_Convidados();

            CrossSettings.Current.AddOrUpdateValue("configuracaoservidornuvem_pendênte", "sim");

            ATUALIZA_LOGANDRESETA_SENHA_USUARIO(repcodigousuario.GetCodigoUsuarioAtivo());



            AlertaUsuario al = new AlertaUsuario();
            await al.mensagem("Sincronização", "Sincronização Concluída");


        }
        private async void CmdApagarDados_Clicked(object sender, EventArgs e)
        {
            bool answer2 = await App.Current.MainPage.DisplayAlert("Logoff", "O Logoff irá restaurar as configurações padrões em seu app. Deseja continuar?", $"Sim", "Não");
            if (!answer2)
            {
                return;
            }

            AlertaUsuario aa = new AlertaUsuario();
            aa.mensagem("Aguarde", "Apagando dados.");

            string embaralhar = PersonalizarCripto.ReturnString("CHAVE_EMBARALHAR_PLACEHOLDER");
            string embaralharchave = "";

            CrossSettings.Current.AddOrUpdateValue("convidadoativo", "");
            CrossSettings.Current.AddOrUpdateValue("centrocusto_sempassword", 1);
            CrossSettings.Current.AddOrUpdateValue("dados_produto23511x", "");
            CrossSettings.Current.AddOrUpdateValue("NomedeUsuario", PersonalizarCripto.ReturnString(embaralhar, embaralharchave));
            CrossSettings.Current.AddOrUpdateValue("SenhadeUsuario", PersonalizarCripto.ReturnString(embaralhar, embaralharchave));
            CrossSettings.Current.AddOrUpdateValue("DataUltimoAcesso", "31/12/2001 01:00");
            CrossSettings.Current.AddOrUpdateValue("BIOMETRIA", false);
            CrossSettings.Current.AddOrUpdateValue("FACEID", false);
            CrossSettings.Current.AddOrUpdateValue("ENVIAREMAIL", false);


            CrossSettings.Current.AddOrUpdateValue("dados_produto994", PersonalizarCripto.ReturnString(embaralhar, embaralharchave));


            CrossSettings.Current.AddOrUpdateValue("Lembrarme_L", "C1"); // marca todas as opção
            CrossSettings.Current.AddOrUpdateValue("Lembrarme_S", "C1"); // marca todas as opção

            //Sinc Automatica
            CrossSettings.Current.AddOrUpdateValue("configuracaoydadosusuario_pendênte", "sim");
            CrossSettings.Current.AddOrUpdateValue("configuracaoservidornuvem_pendênte", "nao");



            CrossSettings.Current.AddOrUpdateValue("Sinc_Automatica", "sim");
            CrossSettings.Current.AddOrUpdateValue("userSmtprealizaEnvio", "usuario");


            CrossSettings.Current.AddOrUpdateValue("empresaenvioemail", "1");

            //Envia Foto Quando Marca Ponto
            CrossSettings.Current.AddOrUpdateValue("envia_foto_bater_ponto", "sim");

            //Biometria
            CrossSettings.Current.AddOrUpdateValue("BIOMETRIA", "sim");

            //QRCODE
            CrossSettings.Current.AddOrUpdateValue("QRCODE", "sim");



            if (answer2)
            {

                LimparDadosEnfermOpcoes();


                AlertaUsuario a = new AlertaUsuario();
                await a.mensagem("Logoff", "Voltando para tela de Login");

                await Task.Yield();

                await Navigation.PopModalAsync();

            }


        }
        #region Update Detectado

        public class VersaoAPP
        {
            public int versao { get; set; }
            public int versaodb { get; set; }
            public string versaoapk { get; set; }
            public double appsetting { get; set; }
        }

        private bool dataservidorverificada;

        private async Task VerificaDatadoitservidor()
        {
            dataservidorverificada = false;
            if (string.IsNullOrEmpty(Plugin.Settings.CrossSettings.Current.GetValueOrDefault("dataultimatentativa", "")))
            {
                Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("dataultimatentativa", DateTime.MinValue.ToString("yyyy-MM-dd HH:mm"));
            }

            DateTime time1 = DateTime.Parse(Plugin.Settings.CrossSettings.Current.GetValueOrDefault("dataultimatentativa", ""));



            if (time1.ToString("yyyy-MM-dd HH:mm") == DateTime.Now.ToString("yyyy-MM-dd HH:mm"))
            {
                AlertaUsuario al2 = new AlertaUsuario();
                await al2.mensagem("Espere 1 Minuto", "Você está efetuando várias tentativas no mesmo minuto");
                return;
            }


            string reqUri = $"{Globals.Company}/buscadata.txt";
            Uri request1 = new Uri(reqUri);

            using (HttpClient client = new HttpClient())
            try
            {
                client.Timeout = TimeSpan.FromMilliseconds(10000);

                var response = client.GetAsync(request1);

                var webdata = response.Result;

                //Grava Hoara da ultima tentativa
                Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("dataultimatentativa", DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
                dataservidorverificada = true;

            }
            catch (Exception ex)
            {

                AlertaUsuario al = new AlertaUsuario();
                await al.mensagem("Erro de Acesso", "Erro ao verificar data do servidor de Ponto Digital. Endereço do servidor correto?");
                return;
            }


        }

        public async Task<bool> CheckAppVersion(int opcao)
        {

            switch (opcao)
            {
                case 0:
                    try
                    {
                        var client = new HttpClient();
                        var uri = $"{Globals.CompanyHTTPS}/getprojectsversion.ashx?tracker_pai=serie&empresa_cnpj=00000000000000&tracker_guid=TRACKER_GUID_PLACEHOLDER&tracker_exercicio=2020";
                        var response = await client.GetAsync(uri);
                        var Versao = response.Content.ReadAsStringAsync();
                        var versionapp = (string)await Versao.ConfigureAwait(continueOnCapturedContext: false);
                        VersaoAPP versao = Newtonsoft.Json.JsonConvert.DeserializeObject<VersaoAPP>(versionapp);
                        double update = versao.appsetting;
                        var versaoapp = VersionTracking.CurrentBuild;
                        string versaoatual = (string)VersionTracking.CurrentBuild;
                        if (Convert.ToDouble(versaoatual) < update)
                        {
                            string m = "Existe uma nova versão desse aplicativo, deseja atualizar agora?";
                            bool answer = await App.Current.MainPage.DisplayAlert("Atualização", m, "Sim", "Não");
                            if (answer)
                            {
                                Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("backuplogin", "sim");
                                await Launcher.OpenAsync(new Uri("https://play.google.com/store/apps/details?id=com.example.ponto"));
                                System.Diagnostics.Process.GetCurrentProcess().CloseMainWindow();
                                System.Diagnostics.Process.GetCurrentProcess().Close();
                            }

                        }
                        return true;
                    }
                    catch (Exception e)
                    {
                        AlertaUsuario al = new AlertaUsuario();
                        await al.mensagem("Erro", "Servidor não respondeu\n" + e.Message);
                        return false;
                    }

                case 1:
                    try
                    {
                        using var client = new HttpClient();
                        var uri = $"{Globals.CompanyHTTPS}/getProjectsVersion.ashx?tracker_pai=band&empresa_cnpj=00000000000000&tracker_guid=TRACKER_GUID_PLACEHOLDER&tracker_exercicio=2020";
                        using var response = await client.GetAsync(uri);
                        var Versao = response.Content.ReadAsStringAsync();
                        var versionapp = (string)await Versao.ConfigureAwait(continueOnCapturedContext: false);
                        VersaoAPP versao = Newtonsoft.Json.JsonConvert.DeserializeObject<VersaoAPP>(versionapp);
                        double update = versao.appsetting;
                        var versaoapp = VersionTracking.CurrentBuild;
                        string versaoatual = (string)VersionTracking.CurrentBuild;
                        if (Convert.ToDouble(versaoatual) < update)
                        {
                            string m = "Existe uma nova versão desse aplicativo, deseja atualizar agora?";
                            bool answer = await App.Current.MainPage.DisplayAlert("Atualização", m, "Sim", "Não");
                            if (answer)
                            {
                                Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("backuplogin", "sim");
                                await Launcher.OpenAsync(new Uri("https://play.google.com/store/apps/details?id=com.example.ponto"));
                                System.Diagnostics.Process.GetCurrentProcess().CloseMainWindow();
                                System.Diagnostics.Process.GetCurrentProcess().Close();
                            }

                        }
                        return true;
                    }
                    catch (Exception e)
                    {
                        AlertaUsuario al = new AlertaUsuario();
                        await al.mensagem("Erro", "Servidor não respondeu\n" + e.Message);
                        return false;
                    }

                //APK SERIE
                case 2:
                    try
                    {
                        var client = new HttpClient();
                        var uri = $"{Globals.CompanyHTTPS}/getProjectsVersion.ashx?tracker_pai=serie&empresa_cnpj=00000000000000&tracker_guid=TRACKER_GUID_PLACEHOLDER&tracker_exercicio=2020";
                        var response = await client.GetAsync(uri);
                        var Versao = response.Content.ReadAsStringAsync();
                        var versionapp = (string)await Versao.ConfigureAwait(continueOnCapturedContext: false);
                        VersaoAPP versao = Newtonsoft.Json.JsonConvert.DeserializeObject<VersaoAPP>(versionapp);
                        double update = versao.appsetting;
                        var versaoapp = VersionTracking.CurrentBuild;
                        string versaoatual = (string)VersionTracking.CurrentBuild;
                        if (Convert.ToDouble(versaoatual) < update)
                        {
                            string m = "Existe uma nova versão desse aplicativo, deseja atualizar agora?";
                            bool answer = await App.Current.MainPage.DisplayAlert("Atualização", m, "Sim", "Não");
                            if (answer)
                            {
                                Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("backuplogin", "sim");
                                await Launcher.OpenAsync(new Uri("https://play.google.com/store/apps/details?id=com.example.ponto"));
                                System.Diagnostics.Process.GetCurrentProcess().CloseMainWindow();
                                System.Diagnostics.Process.GetCurrentProcess().Close();
                            }

                        }
                        return true;
                    }
                    catch (Exception e)
                    {
                        AlertaUsuario al = new AlertaUsuario();
                        await al.mensagem("Erro", "Servidor não respondeu\n" + e.Message);
                        return false;
                    }

            }


            return false;
        }

        #endregion

        public ConfiguracoesDBRepository configserv { get; set; }
        public Configuracoesservidornuvem configservidor { get; set; }


        private void CmdPremium_Clicked(object sender, EventArgs e)
        {
            AlertaUsuario al = new AlertaUsuario();
            al.mensagem("Em Desenvolvimento", "O recurso estará disponível em breve.");
        }



        public async void GeraEmail(int tooption, string emaildestino)
        {
            //SET DPARSEr
            SK_Parser qrcode = new SK_Parser();

            //PEGA SERVIDOR SMTP CONFIGURADO
            DadosGeraisDAL rep = new DadosGeraisDAL();



            //Separa informações
            config = rep.GetMeuServidorConfig();
            string emailadress = config.Servidoraddress;
            string usuario = config.Username;
            string senha = config.Password;
            string remetente = config.Enderecoremetente;
            string porta = config.Portaservidor.ToString();



            String subject = $"{Plugin.Settings.CrossSettings.Current.GetValueOrDefault("dados_produto994", "ERRO")} - Logo do Ponto Digital";
            String body = "Envio de Anexo da Logo realizado com sucesso";

            try
            {
                using System.Net.Mail.MailMessage mm = new System.Net.Mail.MailMessage();
                using System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient();
                using System.Net.Mail.MailMessage messagesend = new System.Net.Mail.MailMessage();
                //Configura SMTP Client
                smtp.Port = 587;

                switch (tooption)
                {
                    //Teste
                    case 1:
                        smtp.EnableSsl = true;
                        smtp.Port = 587;
                        smtp.UseDefaultCredentials = false;
                        smtp.Credentials = new System.Net.NetworkCredential("SMTP_USUARIO_PLACEHOLDER", "SMTP_SENHA_PLACEHOLDER");
                        smtp.Host = "smtp.gmail.com";
                        smtp.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                        messagesend.To.Add(emaildestino);
                        messagesend.From = new System.Net.Mail.MailAddress($"{config.Enderecoremetente}");
                        messagesend.Subject = $"{Plugin.Settings.CrossSettings.Current.GetValueOrDefault("dados_produto994", "ERRO")} - Logo do Ponto Digital";
                        messagesend.Body = "Envio de Anexo da Logo realizado com sucesso";

                        //SE NÃO FOR IOS AN
                        if (Xamarin.Essentials.DeviceInfo.Platform != DevicePlatform.iOS)
                        {

                            using Stream imagem = await DependencyService.Get<IPhotoLibrary>().OpenPhotoLibraryImageAsyncremote();

                            string pasta = FileSystem.AppDataDirectory;

                            var ms = new MemoryStream();
                            imagem.Position = 0;
                            var bitmap = SkiaDrawing2.ResizeImageExamples2.LoadBitmap(imagem);
                            System.IO.Stream src = File.OpenRead($"{pasta}/logo.png");


                            var resizedcodigo = SkiaDrawing2.ResizeImageExamples2.Resize(bitmap, 500);

                            using System.Net.Mail.Attachment data = new System.Net.Mail.Attachment(src, "logo.png");
                            messagesend.Attachments.Add(data);
                            smtp.Send(messagesend);
                            AlertaUsuario al = new AlertaUsuario();
                            await al.mensagem("Email Enviado", "O e-mail foi enviado com sucesso.\nVerifique se o email do chegou no destino");
                            break;
                        }
                        else
                        {
                            //Salva Imagem
                            Stream imagem = await DependencyService.Get<IPhotoLibrary>().OpenPhotoLibraryImageAsyncremote();

                            string sharedPreferencesPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                            string path = Path.Combine(sharedPreferencesPath, "anexologo.png");
                            File.WriteAllText(path, null);


                            File.WriteAllBytes(path, StreamExtensions.ReadFully(imagem));
                            Console.WriteLine("nowrite is " + path);

                            

                            string pasta = FileSystem.AppDataDirectory;

                            var ms = new MemoryStream();
                            imagem.Position = 0;
                            var bitmap = SkiaDrawing.ResizeImageExamples.LoadBitmap(imagem);

                            var resizedcodigo = SkiaDrawing.ResizeImageExamples.Resize(bitmap, 500);

                            System.IO.Stream src = File.OpenRead($"{pasta}/logo.png");

                            using System.Net.Mail.Attachment data = new System.Net.Mail.Attachment(src, "anexologo.png");
                            
                            messagesend.Attachments.Add(data);
                            smtp.Send(messagesend);

                            AlertaUsuario al = new AlertaUsuario();
                            await al.mensagem("Email Enviado", "O e-mail foi enviado com sucesso.\nVerifique se o email do chegou no destino");
                            break;
                        }
                }

            }
            catch (Exception ex)
            {
                AlertaUsuario al = new AlertaUsuario();
                await al.mensagem("Erro de Email", $"Não foi possível enviar o email.\nverifique servidor SMTP ou credenciais Ex.: CPF e senha.\n{ex.Message} - {ex.InnerException}");
            }
        }



        private void ATUALIZA_LOGANDRESETA_SENHA_USUARIO(string nomeusuario)
        {
            UsuarioDAL repusuario = new UsuarioDAL();

            string[] partesDoNome = nomeusuario.ToString().Split(' ');


            if (partesDoNome.Count() == 2)
            {
                repusuario.renovar_login(nomeusuario);
            }
            else
            {
                repusuario.login_convidado_reseta(nomeusuario);

            }
            CodigoUsuarioAtivo repcodigousuario = new CodigoUsuarioAtivo();
            repcodigousuario.AtualizaCodigoUsuarioAtivo(nomeusuario);

            DadosGeraisDAL repdadosgerais = new DadosGeraisDAL();
            repdadosgerais.ResetaSENHA_USUARIO_TELA_BATER_PONTO_USUARIOATIVO(nomeusuario);




        }

        #region Enfermagem Opções

        private void LimparDadosEnfermOpcoes()
        {
            //DESLIGA TODAS AS CONFIGURAÇÕES DE INGRESSO DE USUARIO
            CodigoKeyFotoNaTelaPonto reptodoquadro = new CodigoKeyFotoNaTelaPonto();
            reptodoquadro.AtualizaCodigoKeyFotoNaTelaPonto_EquipeouConvidado(1);

            //RESETA CONVIDADO ATIVO
            ConvidadoKeyFotoNaTelaPonto repconv = new ConvidadoKeyFotoNaTelaPonto();
            repconv.AtualizaConvidadoKeyFotoNaTelaPonto("", "");

            CentroCustoKeyFotoNaTelaPonto repcentro = new CentroCustoKeyFotoNaTelaPonto();
            repcentro.AtualizaCentroCustoKeyFotoNaTelaPonto("");

            EventosWEBKeyFotoNaTelaPonto repeventos = new EventosWEBKeyFotoNaTelaPonto();
            repeventos.AtualizaEventosWEBKeyFotoNaTelaPonto("");

            CodigoConfigURL repurl = new CodigoConfigURL();
            repurl.AtualizaCodigoConfigURL("ftp.exemplo.example", "/COMPROVANTEPONTO/", 377, "FTP_SENHA_PLACEHOLDER", "FTP_USUARIO_PLACEHOLDER");

            //CODIGO USUARIO ATIVO
            CodigoUsuarioAtivo codusuario = new CodigoUsuarioAtivo();
            codusuario.AtualizaCodigoUsuarioAtivo("");

        }
        private async void cmdAlterarUsuario_Clicked(object sender, EventArgs e)
        {
            bool answer = await App.Current.MainPage.DisplayAlert("Alterar Workflow", "Deseja alterar o usuário que esta usando o Ponto e voltar para a lista?", $"Sim", "Não");


            if (answer)
            {

                LimparDadosEnfermOpcoes();

                await Navigation.PopModalAsync();

            }
            else
            {
                await App.Current.MainPage.DisplayAlert("Aviso", "Operação Cancelada.", $"Fechar");

            }
        }

        #endregion




#endif
    }
}

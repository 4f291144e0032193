/*
 * View model of the fingerprint set-up page (ConfiguraBiometria.xaml): the chosen employee's code,
 * name, CPF, badge code and photo. PreencheDadosFuncionarioBiometria reads the employee through
 * DadosFuncionarios, which uses the server in Premium and the local base otherwise.
 */
using System;
using System.Collections.Generic;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;

namespace Ponto_Digital_GPS.ViewModels
{
    public class BiometriaViewModel : BaseViewModel
    {
        int codigofuncionario;
        string nomefuncionario = "";
        string cpf = "";
        string codigobarras = "";
        Uri caminhofoto;

        public int CodigoFuncionario { get => codigofuncionario; set => SetProperty(ref codigofuncionario, value); }
        public string NomeFuncionario { get => nomefuncionario; set => SetProperty(ref nomefuncionario, value); }
        public string CPF { get => cpf; set => SetProperty(ref cpf, value); }
        public string CodigoBarras { get => codigobarras; set => SetProperty(ref codigobarras, value); }
        public Uri CaminhoFoto { get => caminhofoto; set => SetProperty(ref caminhofoto, value); }

        /// <summary>
        /// Fills the employee fields from the employee with this code, or else with this badge code
        /// or CPF; the photo is the employee's cover photo in CaminhoWebFotos.
        /// </summary>
        public void PreencheDadosFuncionarioBiometria(int codigofuncionario, string barras, string cpffuncionario)
        {
            DadosFuncionarios dadosfuncionarios = new DadosFuncionarios();
            List<ItemFuncionarios> funcionarios = dadosfuncionarios.RetornaDadosFuncionarios(codigofuncionario, cpffuncionario ?? "", barras ?? "", "", false, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            if (funcionarios == null || funcionarios.Count == 0)
            {
                return;
            }
            ItemFuncionarios funcionario = funcionarios[0];
            CodigoFuncionario = funcionario.codigo;
            NomeFuncionario = funcionario.nome;
            CPF = funcionario.cpf;
            CodigoBarras = funcionario.barras;
            string cpfcnpj = App.Globais.ConexaoClienteCNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\\", "").Trim();
            CaminhoFoto = new Uri(App.Globais.CaminhoWebFotos + cpfcnpj + "_" + CodigoFuncionario.ToString() + "_capa.jpg");
        }
    }
}

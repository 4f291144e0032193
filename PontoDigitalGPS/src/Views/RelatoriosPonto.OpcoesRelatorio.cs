/*
 * Gathers every report setting into one object made only of public fields, with no methods or
 * checks, so the code that fills it and the code that reads it share one instance; only
 * tipobasedados and ConexaoClienteCrypt get a starting value, and every other field keeps its type
 * default (false, zero or null) until assigned.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using FluentFTP;
using Newtonsoft.Json;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.Services;
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    public partial class RelatoriosPonto : ContentPage
    {
        /// <summary>
        /// Being public and nested, it is referred to from outside as
        /// RelatoriosPonto.OpcoesRelatorioObj.
        /// </summary>
        public class OpcoesRelatorioObj
        {
            /// <summary>
            /// Nothing in this class requires datainicio to fall on or before datafim.
            /// </summary>
            public DateTime datainicio;
            public DateTime datafim;
            /// <summary>
            /// The night-shift bounds are kept as text rather than as times, so their format is
            /// whatever the assigning code writes.
            /// </summary>
            public string inicionoturno;
            public string fimnoturno;
            public string caminhopastapdf;
            public string caminhohtml;
            /// <summary>
            /// Starts as null, so code that reads it must assign a list first or handle null.
            /// </summary>
            public List<ItemFuncionarios> listafuncionarios;
            public bool imprimelogo;
            public bool bancodehoras;
            public bool apresentacao;
            public bool incluisetor;
            public bool incluicargo;
            public bool opcaoch;
            public bool exibesomadiaria;
            public bool atribuifolgaferiado;
            public bool verificatolerancia;
            public int tempotolerancia;
            public bool exiberesumo;
            public bool controleHEeDevedora;
            public bool descontadiasfalta;
            public bool diferenciahe;
            public bool separafolgaeferiado;
            /// <summary>
            /// The percentage settings are also stored as strings, not numbers.
            /// </summary>
            public string percentualextra50;
            public string percentualextra100;
            public string percentualfolga;
            public bool adicionalnoturno;
            public bool contadorpagina;
            public string nomeaplicativo;
            public string versaoplataforma;
            /// <summary>
            /// Starts at 2 unless assigned.
            /// </summary>
            public int tipobasedados = 2;
            public string ConexaoClienteCrypt = "";

            public bool descontadiafaltabanco;
            /// <summary>
            /// Left at zero when never assigned, like the other int fields.
            /// </summary>
            public int tamanhofonte;

            public bool modobancoresumido;

            public int toleranciabancodehoras;
            public string tiposintetico;
            public string temposintetico;
            public string percentualsintetico;
        }
    }
}

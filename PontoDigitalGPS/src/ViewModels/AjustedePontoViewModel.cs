/*
 * View model of the real-time punch monitor (PontoemTempoReal.xaml): the rows of the day.
 */
using System.Collections.Generic;
using Ponto_Digital_GPS.Models;

namespace Ponto_Digital_GPS.ViewModels
{
    public class AjustedePontoViewModel : BaseViewModel
    {
        List<ItemLinhadoDia> listamarcacoesdodia;
        public List<ItemLinhadoDia> ListaMarcacoesdoDia { get => listamarcacoesdodia; set => SetProperty(ref listamarcacoesdodia, value); }
    }
}

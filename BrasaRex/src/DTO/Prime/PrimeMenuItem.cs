/*
 * Display form of a Prime menu entry, with a single MenuName and ImgPath in place of TH/EN pairs,
 * plus SetHeight. The entries are gathered in ListPrimeMenuItem, whose constructor creates the
 * collection empty.
 */
using BrasaRex.ViewModels.Base;
using System.Collections.ObjectModel;

namespace BrasaRex.DTO.Prime
{
    public class PrimeMenuItem
    {
        public int MenuId { get; set; }

        public string MenuName { get; set; }

        public string ImgPath { get; set; }

        public int MenuSeq { get; set; }

        public MenuType MenuType { get; set; }

        public double SetHeight { get; set; }
    }

    public class ListPrimeMenuItem : BaseEntity
    {
        public ObservableCollection<PrimeMenuItem> MenuItems { get; set; }

        public ListPrimeMenuItem()
        {
            MenuItems = new ObservableCollection<PrimeMenuItem>();
        }
    }
}

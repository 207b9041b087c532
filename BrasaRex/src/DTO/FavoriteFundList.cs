/*
 * Wraps favourite funds on TotalRecords: the Fevorite list is created empty in the constructor,
 * and InfoAsOfDate is a nullable date that stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class FavoriteFundList : TotalRecords
    {
        private List<FavoriteFundEntity> _favFund;
        private DateTime? _infoAsOfDate;

        public FavoriteFundList()
        {
            _favFund = new List<FavoriteFundEntity>();
        }
        public List<FavoriteFundEntity> Fevorite
        {
            get { return _favFund; }
            set { _favFund = value; }
        }

        public DateTime? InfoAsOfDate
        {
            get { return _infoAsOfDate; }
            set { _infoAsOfDate = value; }
        }
    }
}

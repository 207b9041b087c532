/*
 * Orders card faces by BinNo length, longest first, so a sort puts longer BinNo values ahead of
 * shorter ones; equal lengths compare equal.
 */
using System.Collections.Generic;
using BrasaRex.DTO;

namespace BrasaRex.Views.Common
{
    public class BinnoComparer : IComparer<CardFaceEntity>
    {
        public int Compare(CardFaceEntity x, CardFaceEntity y)
        {
            if (x.BinNo.Length > y.BinNo.Length)
                return -1;
            else if (x.BinNo.Length < y.BinNo.Length)
                return 1;
            else
                return 0;
        }
    }
}

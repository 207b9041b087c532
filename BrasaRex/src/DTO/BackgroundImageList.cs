/*
 * Holds a list of BackgroundImageEntity; Images stays null until assigned.
 */
using BrasaRex.DTO;
using System.Collections.Generic;

namespace BrasaRex.DTO
{
  public  class BackgroundImageList
    {
        public List<BackgroundImageEntity> Images { get; set; }
    }
}

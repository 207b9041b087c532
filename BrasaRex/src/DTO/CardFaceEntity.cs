/*
 * Defines the card face record kept in a local SQLite table, a list wrapper for fetched card
 * faces, and a store that reads and writes that table. The store takes its connection from the
 * ISQLite dependency service and creates the table when it is built, and each of its calls holds
 * one static lock. Lookups go by CardID, while the table key is ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Xamarin.Forms;
using BrasaRex.Services;

namespace BrasaRex.DTO
{
    public class CardFaceEntity
    {
        /// <summary>
        /// The library assigns ID on insert; GetItem and SaveItem select rows by CardID, while
        /// DeleteItem takes this ID.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int CardID { get; set; }
        public string BinNo { get; set; }
        public string BusinessID { get; set; }
        public string CardImage { get; set; }
        public string BigImagePath { get; set; }
        public string SmallImagePath { get; set; }
        public string CircleImagePath { get; set; }
        public byte[] BigImage { get; set; }
        public byte[] SmallImage { get; set; }
        public byte[] CircleImage { get; set; }

        /// <summary>
        /// Ignore keeps this out of the table, as it does for the three ImageSource properties
        /// below.
        /// </summary>
        [Ignore]
        public string CardNo { get; set; }
		[Ignore]
		public ImageSource BigImageSource { get; set; }
		[Ignore]
		public ImageSource SmallImageSource { get; set; }
        [Ignore]
        public ImageSource CircleImageSource { get; set; }

		public string ByteBigImagePath { get; set; }
        public string ByteSmallImagePath { get; set; } 
        public string ByteCircleImagePath { get; set; }

        public string ImageServerPath { get; set; }

        public string ActionType { get; set; }
    }

    public class CardFaceList : TotalRecords
    {

        public List<CardFaceEntity> CardFaceListResult { get; set; }
        public string ImageServerPath { set; get; }
        public DateTime UpdateDateCardFace { get; set; }
    }

    public class CardFaceDataBase
    {
        private SQLiteConnection database;

        /// <summary>
        /// Static, so every CardFaceDataBase instance serializes its calls on the same lock.
        /// </summary>
        static object locker = new object();

        public CardFaceDataBase()
        {
            database = DependencyService.Get<ISQLite>().GetConnection();
            //Create Table
            database.CreateTable<CardFaceEntity>();
        }

        public IEnumerable<CardFaceEntity> GetItems()
        {
            lock (locker)
            {
                return (from i in database.Table<CardFaceEntity>() select i).ToList();
            }
        }

        public CardFaceEntity GetItem(int id)
        {
            lock (locker)
            {
                // Matches CardID, not ID, and gives null when no row has that CardID.
                return database.Table<CardFaceEntity>().FirstOrDefault(x => x.CardID == id);
            }
        }

        /// <summary>
        /// Decides between update and insert using CardID. Update matches rows on the ID key, so the
        /// stored row of that CardID lends its ID first; a CardID with no row yet is inserted. The
        /// insert branch for CardID 0 returns the row count, not an id.
        /// </summary>
        public int SaveItem(CardFaceEntity item)
        {
            lock (locker)
            {
                if (item.CardID != 0)
                {
                    // For example, CardID 5 stored under ID 12 sets item.ID to 12, so the Update
                    // hits that row; an unknown CardID keeps the item's own ID.
                    item.ID = GetItem(item.CardID)?.ID ?? item.ID;
                    // Update returns the rows changed; 0 means no row has this ID, so the item is
                    // inserted instead.
                    if (database.Update(item) == 0)
                        database.Insert(item);
                    return item.CardID;
                }
                else
                {
                    return database.Insert(item);
                }
            }
        }

        public int DeleteItem(int id)
        {
            lock (locker)
            {
                return database.Delete<CardFaceEntity>(id);
            }
        }
    }

}

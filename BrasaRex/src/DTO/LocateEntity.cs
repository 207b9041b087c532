/*
 * Describes locations and stores them in a local SQLite table. LocateEntity is both a JSON shape,
 * with coordinates read through Longtitude_JsonConverter, and a sqlite-net row keyed by an
 * auto-incremented ID. Its computed properties pick an image, a name and an address by
 * LocationType and PrinoMex.Current.Language. LocateDataBase gets a connection through
 * DependencyService, makes sure the table exists, and runs its reads and writes under one shared
 * lock.
 */
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using BrasaRex.SAL;

namespace BrasaRex.DTO
{
    public class LocateEntity : BaseEntity
    {
        public LocateEntity() { }

        private string _addressTH;
        private string _addressEN;
        private string _locationName;
        private string _branchNameTH;
        private string _branchNameEN;

        /// <summary>
        /// sqlite-net assigns ID on insert when it is 0, and SaveItem treats 0 as not yet stored.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public string FCCode { get; set; }

        public int LocationType { get; set; }

        public string BranchCode { get; set; }

        [JsonConverter(typeof(Longtitude_JsonConverter))]
        public double? XLongtitude { get; set; }

        [JsonConverter(typeof(Longtitude_JsonConverter))]
        public double? YLatitude { get; set; }
        public int Status { get; set; }
        public string Province { get; set; }
        public string ActionType { get; set; }
        public string CreateBy { get; set; }
        public DateTime CreatDate { get; set; }
        public string UpdateBy { get; set; }
        public DateTime UpdateDate { get; set; }
        public double Distance { get; set; }
        public string Phone { get; set; }
        public string OpenHourEN { get; set; }
        public string OpenHourTH { get; set; }

        /// <summary>
        /// Types 1 and 3 share the branch image and type 2 has its own. Any other type gives null,
        /// so a view must handle a missing image.
        /// </summary>
        public Xamarin.Forms.ImageSource LocationImage
        {
            get
            {
                if(this.LocationType == 1)
                {
                    return Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Locate.locate_detail_branch.png");
                }
                else if(this.LocationType == 2)
                {
                    return Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Locate.locate_detail_atm.png");
                }
                else if (this.LocationType == 3)
                {
                    return Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Locate.locate_detail_branch.png");
                }

                return null;
            }
        }

        [Indexed]
        public string AddressTH
        {
            get { return this._addressTH; }
            set { this._addressTH = value; }
        }

        [Indexed]
        public string AddressEN
        {
            get { return this._addressEN; }
            set { this._addressEN = value; }
        }

        [Indexed]
        public string LocationName
        {
            get { return this._locationName; }
            set { this._locationName = value; }
        }

        [Indexed]
        public string BranchNameTH
        {
            get { return this._branchNameTH; }
            set { this._branchNameTH = value; }
        }
        [Indexed]
        public string BranchNameEN
        {
            get { return this._branchNameEN; }
            set { this._branchNameEN = value; }
        }

        /// <summary>
        /// Only type 2 uses the location name. Types 1 and 3, and every other value, use the Thai
        /// branch name when the language is exactly "th" and the English one otherwise. The chosen
        /// field is trimmed, so it must be non-null.
        /// </summary>
        public string CustomName
        {
            get
            {
                if (this.LocationType == 1 || this.LocationType == 3)
                {
                    if (PrinoMex.Current.Language == "th")
                    {
                        return this._branchNameTH.Trim();
                    }
                    else
                    {
                        return this._branchNameEN.Trim();
                    }
                    
                }
                else if(this.LocationType == 2)
                {
                    return this._locationName.Trim();
                }
                else
                {
                    if (PrinoMex.Current.Language == "th")
                    {
                        return this._branchNameTH.Trim();
                    }
                    else
                    {
                        return this._branchNameEN.Trim();
                    }
                }
                
            }
        }

        /// <summary>
        /// Thai falls back to English when AddressTH is null or empty; for example, AddressTH ""
        /// with AddressEN " 12 Road " gives "12 Road". English has no fallback, and AddressEN must
        /// be non-null whenever it is the one trimmed.
        /// </summary>
        public string CustomAddress
        {
            get
            {
                if(PrinoMex.Current.Language == "th")
                {
                    if (!string.IsNullOrEmpty(this._addressTH))
                    {
                        return this._addressTH.Trim();
                    }
                    else
                    {
                        return this._addressEN.Trim();
                    }
                }
                else
                {
                    return this._addressEN.Trim();
                }
            }
        }

    }

    public class LocateList : BaseEntity
    {
        private List<LocateEntity> _location;

        public List<LocateEntity> Location
        {
            get { return this._location; }
            set { this._location = value; }
        }

        public LocateList()
        {
            this._location = new List<LocateEntity>();
        }
    }

    public class LocateDataBase
    {
        /// <summary>
        /// Static, so every LocateDataBase instance shares one lock and calls through these methods
        /// never run at once.
        /// </summary>
        static object locker = new object();

        SQLiteConnection database;

        public LocateDataBase()
        {
            // CreateTable creates the LocateEntity table if it is missing, so the methods below
            // can assume it exists.
            database = DependencyService.Get<Services.ISQLite>().GetConnection();

            database.CreateTable<LocateEntity>();
        }

        public IEnumerable<LocateEntity> GetItems()
        {
            lock (locker)
            {
                // ToList runs the query inside the lock; returning the lazy query would read the
                // table after the lock is released.
                return (from i in database.Table<LocateEntity>() select i).ToList();
            }
        }

        public LocateEntity GetItem(int id)
        {
            lock (locker)
            {
                // Returns null when no row has this ID.
                return database.Table<LocateEntity>().FirstOrDefault(x => x.ID == id);
            }
        }

        public int SaveItem(LocateEntity item)
        {
            lock (locker)
            {
                // A non-zero ID means a stored row, which is updated; its ID is returned. An ID of
                // 0 inserts a new row, sqlite-net writes the new key back to item.ID, and the
                // method returns what Insert returns.
                if (item.ID != 0)
                {
                    database.Update(item);
                    return item.ID;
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
                // Deletes by primary key and returns the number of rows removed, which is 0 when
                // the ID is not found.
                return database.Delete<LocateEntity>(id);
            }
        }
    }

    public class Longtitude_JsonConverter : JsonConverter
    {
        private const string formatDatetime = "yyyyMMddHHmmss";
        private const string formatDate = "yyyyMMdd";
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            string sendvalue = "";

            // A null value, or one that is not a double, is written as the empty string. A double
            // is written as text in the current culture, for example 13.7563 becomes "13.7563".
            if (value !=null)
            {
                if(value is double?)
                {
                    sendvalue = value.ToString();
                }
            }

            writer.WriteValue(sendvalue);
        }

        public override object ReadJson(
           JsonReader reader,
           Type objectType,
           object existingValue,
           JsonSerializer serializer)
        {
            try
            {

                // A non-empty string has its non-breaking spaces and ordinary spaces removed and
                // is then parsed; for example, "100 .5" becomes 100.5. Text that fails to parse
                // yields 0.0, not null, because TryParse leaves dValue at 0. An empty string
                // yields null.
                if (reader.Value != null && reader.ValueType == typeof(string))
                {
                    if(!string.IsNullOrEmpty(reader.Value.ToString()))
                    {
                        string value = reader.Value.ToString();

                        double dValue = 0.0;
                        double.TryParse(value.Replace('\xa0'.ToString(), "").Replace(" ", ""), out dValue);
                        return dValue;
                    }
                    
                    return null;
                }
                else
                {
                    // Non-string tokens pass through unchanged, but a whole JSON number, read as a
                    // long, is given as the double the property holds.
                    return reader.Value is long ? (object)Convert.ToDouble(reader.Value) : reader.Value;
                }
            }
            catch (Exception)
            {                
                // Any exception while reading yields null, so a bad coordinate sets the property
                // to null instead of failing the whole object.
                return null;
            }

        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(bool);
        }

    }
}

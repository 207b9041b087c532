/*
 * Stores IFinDraftDatabase rows in a local SQLite table, using the connection obtained from the
 * platform's ISQLite service. Rows are addressed either by their integer ID or by their DraftID
 * string. The constructor creates the table if it is missing and loads every row into
 * IFinDraftDatas once, and none of this class's methods update that collection afterwards.
 * ReadData turns a stored row's SaveData JSON back into the shared draft singleton.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Services.DigitalLending;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.Submit;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Xamarin.Forms;
using static BrasaRex.Views.DigitalLending.IFin.IFinModel;

namespace BrasaRex.Views.DigitalLending.IFin
{
    public class IFinDataAccess
    {
        private static object collisionLock = new object();
        SQLiteConnection connectDB;
        public ObservableCollection<IFinModel.IFinDraftDatabase> IFinDraftDatas { get; set; }

        public IFinDataAccess()
        {
            connectDB = DependencyService.Get<ISQLite>().GetConnection();
            connectDB.CreateTable<IFinModel.IFinDraftDatabase>();
            IFinDraftDatas = new ObservableCollection<IFinModel.IFinDraftDatabase>(connectDB.Table<IFinModel.IFinDraftDatabase>());
        }

        public IEnumerable<IFinModel.IFinDraftDatabase> ConnectDBGetItems() // this is select
        {
            // Reads the whole table into a list.
            return (from i in connectDB.Table<IFinModel.IFinDraftDatabase>() select i).ToList();
        }
        public IFinModel.IFinDraftDatabase ConnectDBGetItem(int id)
        {
            // Returns null when no row has that ID.
            return connectDB.Table<IFinModel.IFinDraftDatabase>().FirstOrDefault(x => x.ID == id);
        }

        public IEnumerable<IFinModel.IFinDraftDatabase> GetFilteredDraftData(string draftID, int lastSavePoint)
        {
            lock (collisionLock)
            {
                // Only rows whose DraftID equals draftID are returned, and the query runs when the
                // caller enumerates the result.
                return connectDB.Table<IFinModel.IFinDraftDatabase>().Where(draft => draft.DraftID == draftID).AsEnumerable();
            }
        }

        public int ConnectDBSaveItem(IFinModel.IFinDraftDatabase item)
        {
            // An ID of 0 marks a row not yet stored; on insert the value returned is what
            // connectDB.Insert returns rather than item.ID.
            if (item.ID != 0)
            {
                connectDB.Update(item);
                return item.ID;
            }
            else
            {
                int instanceOfDraft = connectDB.Insert(item);
                return instanceOfDraft;
            }
        }

        public int ConnectDBDeleteItem(int id)
        {
            return connectDB.Delete<IFinModel.IFinDraftDatabase>(id);
        }

        public bool ConnectDBUpdateItem(IFinModel.IFinDraftDatabase item)
        {
            lock (collisionLock)
            {
                var matchRecord = connectDB.Table<IFinModel.IFinDraftDatabase>().Where(draft => draft.DraftID == item.DraftID).Select(draft => draft.ID);
                // SingleOrDefault gives 0 when no row has this DraftID and throws if more than one
                // does; with no match the item is inserted with ID 0 and false is returned, and
                // with one match, say ID 5, the item takes ID 5, replaces that row and true is
                // returned.
                item.ID = matchRecord.SingleOrDefault();
                if (matchRecord.Count() == 0)
                {
                    connectDB.Insert(item);
                    return false;
                }
                else
                {
                    connectDB.Update(item);
                    return true;
                }
            }
        }

        public void ReadData()
        {
            var _jsonData = "";
            // If several rows match, the last one's SaveData wins because the loop overwrites
            // _jsonData; only saveAllPageDataModel is copied into the singleton and the rest of
            // the deserialized object is dropped.
            var matchRecord = GetFilteredDraftData("DF20190800016", 1);
            if(matchRecord.Count() != 0)
            {
                foreach (var item in matchRecord)
                {
                    _jsonData = item.SaveData;
                }
                IFinSaveDraftModel test = JsonConvert.DeserializeObject<IFinSaveDraftModel>(_jsonData);

                IFinSaveDraftModel.Instance.saveAllPageDataModel = test.saveAllPageDataModel;
            }
            
        }
    }
}

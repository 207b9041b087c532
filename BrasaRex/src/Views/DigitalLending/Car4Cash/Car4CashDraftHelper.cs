/*
 * Saves, loads and deletes the Car4Cash draft as one UTF-8 JSON file named after the customer,
 * through the platform IFileService. SaveDraftList serializes the given model and then reloads it
 * with GetDraftList, so the caller gets back what the file holds. Loading falls back to an empty
 * model, and in these methods errors from reading, writing or deleting are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using BrasaRex.DTO.Car4Cash;
using Newtonsoft.Json;
using BrasaRex.Services;
using BrasaRex.SAL;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{

    public static class Car4CashDraftHelper
    {
        /// <summary>
        /// Fixed culture for the stamp in new draft file names, so the digits do not follow the
        /// device calendar.
        /// </summary>
        public static System.Globalization.CultureInfo CultureInfoEng = new System.Globalization.CultureInfo("en-AU");

        public class DraftCar4CashDataModelJSON
        {
            public List<Car4CashDraftModel> DraftList { get; set; } = new List<Car4CashDraftModel>();
        }
        /// <summary>
        /// Reads the bytes as UTF-8 JSON into T. A JSON null yields null through the as cast, while
        /// malformed JSON or null data throws to the caller.
        /// </summary>
        public static T Deserialize<T>(byte[] data) where T : class
        {
            using (var stream = new System.IO.MemoryStream(data))
            using (var reader = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8))
            {
                return Newtonsoft.Json.JsonSerializer.Create().Deserialize(reader, typeof(T)) as T;
            }
        }

        /// <summary>
        /// Drops every space after Helper.Trim and keeps the case, so ID "AB 12" gives
        /// "AB12_c4c_draft_list.json".
        /// </summary>
        public static string PathDraftList()
        {
            return $"{Helper.Trim(PrinoMex.Current.Connection.CustomerID).Replace(" ", "")}_c4c_draft_list.json";
        }
        /// <summary>
        /// Lowercases first, so "Ab 12" gives "ab12_c4c_draft_list.json"; a null userName throws.
        /// The two overloads name the same file only when the customer ID is already lowercase.
        /// </summary>
        public static string PathDraftList(string userName)
        {
            return $"{Helper.Trim(userName.ToLower()).Replace(" ", "")}_c4c_draft_list.json";
        }

        /// <summary>
        /// Joins the space-free ID straight onto "c4c_draft_" and a 14-digit stamp, so ID "AB12"
        /// gives "AB12c4c_draft_" plus the digits plus ".json".
        /// </summary>
        public static string GetNewDraftFileName()
        {
            return $"{Helper.Trim(PrinoMex.Current.Connection.CustomerID).Replace(" ", "")}c4c_draft_{DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfoEng)}.json";
        }

        /// <summary>
        /// Never returns null: it starts from an empty model and replaces it only when the file
        /// reads and parses to a non-null object. A missing file, a read error or bad JSON all give
        /// the empty model.
        /// </summary>
        public static Car4CashDraftModel GetDraftList()
        {

            var data = new Car4CashDraftModel();
            try
            {
                byte[] fileInfo = null;
                try
                {
                    fileInfo = DependencyService.Get<IFileService>().ReadFile(BrasaRex.Views.DigitalLending.Car4Cash.Car4CashDraftHelper.PathDraftList());
                }
                catch (Exception ex)
                {
                    Helper.DebugError(null, ex);
                }
                if (fileInfo != null)
                {
                    var restoreObjectDetail = Deserialize<Car4CashDraftModel>(fileInfo);
                    if (restoreObjectDetail != null)
                    {
                        try
                        {
                            data = restoreObjectDetail;
                        }
                        catch (Exception ex)
                        {
                            Helper.DebugError(null, ex);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Helper.DebugError(null, ex);
            }
            finally
            {
                Helper.PrintDebugJSON(" >> Car4CashDraftHelper.GetDraftList !! : Car4CashDetailModel", data);
            }
            return data;
        }
        /// <summary>
        /// Always returns true. If the file service throws, the resets of Current, DraftData and
        /// CurrentDetail after it are skipped.
        /// </summary>
        public static bool DeleteDraftFile()
        {
            try
            {
                var filePath = BrasaRex.Views.DigitalLending.Car4Cash.Car4CashDraftHelper.PathDraftList();
                if (!filePath.IsNoValue())
                {
                    if (DependencyService.Get<IFileService>().HasFile(filePath))
                    {
                        DependencyService.Get<IFileService>().DeleteFile(filePath);
                    }
                }
                Car4CashDraftModel.Current.Clear();
                Car4CashDraftModel.DraftData.Clear();
                Car4CashDetailModel.CurrentDetail.Clear();
            }
            catch (Exception ex)
            {
                Helper.DebugError(null, ex);
            }
            return true;
        }


        /// <summary>
        /// Also deletes every file that FileList returns for this name and "jpg". The in-memory
        /// models are cleared before that loop, so an error there still leaves them cleared.
        /// </summary>
        public static bool DeleteDraftFile(string userName)
        {
            try
            {
                var forUserName = userName;
                var jsonFileForDraftList = BrasaRex.Views.DigitalLending.Car4Cash.Car4CashDraftHelper.PathDraftList(forUserName);
                var imageFileForDelete = "jpg";

                if (!jsonFileForDraftList.IsNoValue())
                {
                    //Json File
                    if (DependencyService.Get<IFileService>().HasFile(jsonFileForDraftList))
                    {
                        DependencyService.Get<IFileService>().DeleteFile(jsonFileForDraftList);
                    }
                }
                Car4CashDraftModel.Current.Clear();
                Car4CashDraftModel.DraftData.Clear();
                Car4CashDetailModel.CurrentDetail.Clear();

                //Image files
                foreach (var imageFileDelete in DependencyService.Get<IFileService>().FileList(forUserName, imageFileForDelete))
                {
                    DependencyService.Get<IFileService>().DeleteFile(imageFileDelete);
                }

            }
            catch (Exception ex)
            {
                Helper.DebugError(null, ex);
            }
            return true;
        }
        public static void DeleteFileImages()
        {
            IFileService fileService = DependencyService.Get<IFileService>().Clone();
        }

        /// <summary>
        /// If serialization or the write fails, the error is logged and the returned model is
        /// whatever the file held before, or an empty model.
        /// </summary>
        public static Car4CashDraftModel SaveDraftList(Car4CashDraftModel dataDetailModel)
        {

            Helper.PrintDebugJSON(" >> Car4CashDraftHelper.SaveDraftList !! : Car4CashDetailModel", dataDetailModel);
            try
            {


                var filePath = Helper.Trim(dataDetailModel.FileName);
                filePath = filePath.IsNoValue() ?
                            GetNewDraftFileName() :
                            filePath;

                {
                    try
                    {
                        var jsonData = JsonConvert.SerializeObject(dataDetailModel);
                        byte[] fileData = System.Text.Encoding.UTF8.GetBytes(jsonData);
                        DependencyService.Get<IFileService>().WriteFile(BrasaRex.Views.DigitalLending.Car4Cash.Car4CashDraftHelper.PathDraftList(), fileData);
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(null, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(null, ex);
            }
            return GetDraftList();
        }
    }
}

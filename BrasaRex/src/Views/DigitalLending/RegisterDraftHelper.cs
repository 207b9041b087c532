/*
 * Keeps the connected customer's registration drafts as JSON files in device storage, using the
 * file service obtained from DependencyService. One index file per customer lists the names of the
 * draft detail files with sequence numbers, and each draft is a separate detail file holding every
 * page of the form. GetDraftList reads the index, loads each detail file and orders the drafts
 * newest first. SaveDraft and SaveDraftList write a detail file, rewrite the index and reload the
 * list from storage, while the DeleteDraftList overloads and DeleteAllDraft remove detail files,
 * their document images and index entries. The conversion methods move data between the in-app
 * RegisterDetailModel and the stored DraftDetailModelJSON shape, and most file errors are logged
 * or ignored rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending
{
    /// <summary>
    /// C# Helper
    /// </summary>
    public static class RegisterDraftHelper
    {
        /// <summary>
        /// Culture Info En
        /// </summary>
        public static System.Globalization.CultureInfo CultureInfoEng = new System.Globalization.CultureInfo("en-AU");

        /// <summary>
        /// Turns UTF-8 JSON bytes into a T using Newtonsoft.Json default settings. The result is
        /// cast with "as", so the JSON text null or a value that is not a T yields null instead of
        /// an exception. Malformed JSON still throws to the caller, and a null array throws when
        /// the stream is created.
        /// </summary>
        public static T Deserialize<T>(byte[] data) where T : class
        {
            // The using blocks dispose the stream and the reader even when deserialization throws.
            using (var stream = new System.IO.MemoryStream(data))
            using (var reader = new System.IO.StreamReader(stream, Encoding.UTF8))
            {
                return Newtonsoft.Json.JsonSerializer.Create().Deserialize(reader, typeof(T)) as T;
            }
        }

        /// <summary>
        /// Path File Name Draft List
        /// </summary>
        /// <returns></returns>
        public static string PathDraftList()
        {
            // Name of the per-customer index file: the customer ID after Helper.Trim with every
            // space removed, followed by "_dgl_draft_list.json". It is a bare name, so the file
            // service decides where it is stored. DeleteAllDraft builds the same pattern from a
            // value passed to it, so the two must change together.
            return Helper.Trim(BrasaRex.SAL.PrinoMex.Current.Connection.CustomerID).Replace(" ", "") + "_dgl_draft_list.json";
        }

        /// <summary>
        /// New Draft File Name
        /// </summary>
        /// <returns></returns>
        public static string GetNewDraftFileName()
        {
            // Builds a new detail file name from the customer ID, then "dgl_draft_", then the
            // local time as a 14-digit yyyyMMddHHmmss stamp, then ".json". Formatting with the
            // fixed en-AU culture keeps the digits on the Gregorian calendar whatever culture the
            // device uses. The stamp only resolves to the second, so two calls within the same
            // second return the same name.
            return Helper.Trim(BrasaRex.SAL.PrinoMex.Current.Connection.CustomerID).Replace(" ", "") + "dgl_draft_" + DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfoEng) + ".json";
        }

        /// <summary>
        /// Get Draft List
        /// </summary>
        /// <returns></returns>
        public static DraftDataModel GetDraftList()
        {
            // Starts empty so that every failure path below still returns a model with a non-null,
            // empty DataList.
            var draftList = new DraftDataModel();
            try
            {
                byte[] byteArray = null;
                try
                {
                    // If this read throws, byteArray stays null and the method falls through to
                    // return the empty list.
                    byteArray = DependencyService.Get<BrasaRex.Services.IFileService>().ReadFile(PathDraftList());
                }
                catch (Exception ex)
                {
                    // A NullReferenceException is swallowed without logging, and any other
                    // exception is logged. In both cases loading stops here.
                    if (!(ex is NullReferenceException))
                        Helper.DebugError(null, ex);
                }
                if (byteArray != null)
                {
                    // A malformed index throws inside Deserialize and is caught by the outer
                    // handler, so the result is an empty list rather than a partial one.
                    var draftDataModel = Deserialize<DraftDataModelJSON>(byteArray);
                    if (draftDataModel?.FileNames != null)
                    {
                        // The index order only decides the load order. The final order is set
                        // further down by save time.
                        var fileNames = draftDataModel.FileNames.OrderBy(o => o.Sequence);
                        var datalList = new List<DraftDetailModelJSON>();
                        foreach (var fileName in fileNames)
                        {
                            try
                            {
                                // Each detail file is read and parsed in its own try block, so one
                                // missing or corrupt draft is logged and skipped while the rest
                                // still load.
                                var draftDetailModelJson = Deserialize<DraftDetailModelJSON>(DependencyService.Get<BrasaRex.Services.IFileService>().ReadFile(fileName.FileName));
                                if (draftDetailModelJson == null) continue;
                                // The index entry replaces whatever "fn" object was stored inside
                                // the detail file, so the file name and sequence always come from
                                // the index.
                                draftDetailModelJson.FileModel = fileName;
                                // The index's own "cdt" value is discarded here. The detail's save
                                // time is the one shown to the user and used for ordering below.
                                draftDetailModelJson.FileModel.SaveDateTime = draftDetailModelJson.SaveDateTime;
                                datalList.Add(draftDetailModelJson);
                            }
                            catch (Exception ex)
                            {
                                Helper.DebugError(null, ex);
                            }
                        }
                        var seq = 0;
                        // Renumbers the loaded drafts newest first, starting from 1. Example:
                        // drafts saved at 09:00, 11:00 and 10:00 get sequences 3, 1 and 2, and are
                        // added to DataList in the order 11:00, 10:00, 09:00. A draft without a
                        // SaveDateTime sorts after all dated ones. These numbers exist only in
                        // memory until SaveDraftList rewrites the index.
                        foreach (var o in datalList.OrderByDescending(o => o.SaveDateTime))
                        {
                            o.FileModel.Sequence = ++seq;
                            draftList.DataList.Add(o);
                        }

                        // Clear page 4 data of drafts not saved today
                        var dateTimeNowTotal = Helper.ObjToInt(DateTime.Now.ToString("yyyyMMdd", Helper.CultureInfoEng));
                        foreach (var o in draftList.DataList)
                        {
                            // A missing save time becomes 0, which never equals today's value, so
                            // such drafts always lose their page 4 data. The reset changes only
                            // the loaded objects, and the files keep the old data until the draft
                            // is saved again.
                            var saveDateTime = o.SaveDateTime.HasValue ? Helper.ObjToInt(o.SaveDateTime.Value.ToString("yyyyMMdd", Helper.CultureInfoEng)) : 0;
                            if (saveDateTime != dateTimeNowTotal)
                            {
                                // Only the two credit card page 4 models are reset. The loan Page4
                                // is left as loaded.
                                o.CreditCardPage4 = new RegisterDetailModelCreditCardPage4();
                                o.CreditCardPage4_1 = new RegisterDetailModelCreditCardPage4_1();
                            }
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
                // Runs on every path, including after a caught exception, so Total always matches
                // the number of drafts actually returned.
                draftList.Total = draftList.DataList?.Count ?? 0;
                Helper.PrintDebugJSON(" >> RegisterDraftHelper.GetDraftList !! : DraftDataModel", draftList);
            }
            return draftList;
        }

        /// <summary>
        /// Save Draft
        /// </summary>
        /// <param name="model"></param>
        /// <returns>DraftFileModel</returns>
        public static DraftFileModelJSON SaveDraft(RegisterDetailModel model)
        {
            try
            {
                // An empty file name marks a draft that has never been saved, and it receives a
                // new timestamped name here. Writing that name back into model.DraftFileModel
                // before the conversion has two effects. The detail file is written under the same
                // name that is searched for afterwards, and the caller's model keeps the name even
                // if a later step fails.
                var fileName = Helper.Trim(model.DraftFileModel.FileName);
                model.DraftFileModel.FileName = Helper.IsNoValue(fileName) ? GetNewDraftFileName() : fileName;
                fileName = model.DraftFileModel.FileName;
                // The current list is loaded from storage first so that SaveDraftList can tell an
                // edit of an existing draft from a new one. ConvertToDraftDetailModel stamps a
                // fresh SaveDateTime, so the saved draft comes back with sequence 1 unless another
                // draft has a later save time.
                var draftList = SaveDraftList(GetDraftList(), ConvertToDraftDetailModel(model));
                // Replaces the caller's file model with the one from the reloaded list, which
                // carries the renumbered sequence and the stored save time. If the draft is not
                // found, for example because its write failed, First throws. The error is then
                // logged and the model keeps the name assigned above.
                model.DraftFileModel = draftList.DataList.First(o => o.FileModel.FileName.Equals(fileName, StringComparison.OrdinalIgnoreCase)).FileModel;
            }
            catch (Exception ex)
            {
                Helper.DebugError(null, ex);
            }
            finally
            {
                Helper.PrintDebugJSON(" >> RegisterDraftHelper.SaveDraft !! : RegisterDetailModel", model);
            }
            // Returns the same object that model.DraftFileModel now holds.
            return model.DraftFileModel;
        }

        /// <summary>
        /// Save Draft List Data
        /// </summary>
        /// <param name="draftList">DraftDataModel</param>
        /// <param name="draftDetailModel">DraftDetailModelJSON</param>
        /// <returns></returns>
        public static DraftDataModel SaveDraftList(DraftDataModel draftList, DraftDetailModelJSON draftDetailModel)
        {
            Helper.PrintDebugJSON(" >> RegisterDraftHelper.SaveDraftList !! : DraftDataModel", draftList);
            Helper.PrintDebugJSON(" >> RegisterDraftHelper.SaveDraftList !! : DraftDetailModelJSON", draftDetailModel);
            try
            {
                // The detail's file name is trimmed, and an empty one gets a new timestamped name.
                // The untrimmed original is still what the edit branch below matches on.
                var fileName = Helper.Trim(draftDetailModel.FileModel.FileName);
                fileName = Helper.IsNoValue(fileName) ? GetNewDraftFileName() : fileName;

                // Save Detail On File
                try
                {
                    // The detail is written before the index. If this write fails, the error is
                    // only logged and the index is still updated, so the index can name a file
                    // that GetDraftList then skips. The JSON written here holds the file model
                    // passed in, but GetDraftList takes the file model from the index anyway.
                    var detailJson = Newtonsoft.Json.JsonConvert.SerializeObject(draftDetailModel);
                    var byteArray = Encoding.UTF8.GetBytes(detailJson);
                    DependencyService.Get<BrasaRex.Services.IFileService>().WriteFile(fileName, byteArray);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(null, ex);
                }

                // Save File List
                if (draftList.DataList.Count <= 0 || 
                    draftList.DataList.FirstOrDefault(o => fileName.Equals(o.FileModel.FileName, StringComparison.OrdinalIgnoreCase)) == null)
                {
                    // Add File
                    draftDetailModel.FileModel = new DraftFileModelJSON { Sequence = draftList.DataList.Count + 1, FileName = fileName };
                    // The line above gives the detail a new file model whose sequence is the count
                    // plus one and whose SaveDateTime is the time of this call. The detail
                    // therefore no longer shares the caller's object, and SaveDraft picks up the
                    // stored one again from the reloaded list. Example: with three drafts loaded,
                    // the new one is appended with sequence 4.
                    draftList.DataList.Add(draftDetailModel);
                }
                else
                {
                    // Edit File
                    foreach (var o in draftList.DataList)
                    {
                        // For an existing draft only the list entry's file name is updated,
                        // matched case-insensitively on the detail's untrimmed name. The entry's
                        // page data stays as loaded, because only file names go into the index and
                        // the detail file written above already holds the new content.
                        if (o.FileModel.FileName.Equals(draftDetailModel.FileModel.FileName, StringComparison.OrdinalIgnoreCase))
                        {
                            o.FileModel.FileName = fileName;
                            break;
                        }
                    }
                }

                // Convert to json
                DraftDataModelJSON fileToJson = new DraftDataModelJSON();
                // Index sequence numbers follow the current DataList order: newest first as loaded
                // by GetDraftList, with any new draft last. These numbers only set the next load
                // order, because GetDraftList renumbers by save time.
                int seq = 0;
                foreach (var o in draftList.DataList)
                {
                    seq++;
                    fileToJson.FileNames.Add(new DraftFileModelJSON { Sequence = seq, FileName = o.FileModel.FileName });
                }

                // Save File List On File
                try
                {
                    // Entries in the stored index that are missing from the given list are kept.
                    // If the stored index cannot be read, the index is not rewritten.
                    if (DependencyService.Get<BrasaRex.Services.IFileService>().HasFile(PathDraftList()))
                    {
                        // Example: the list holds A and B, while the stored index also names C,
                        // whose detail file failed to load. The written index becomes A=1, B=2,
                        // C=3. Names are compared case-insensitively, so an entry already in the
                        // list is not added twice.
                        var stored = Deserialize<DraftDataModelJSON>(DependencyService.Get<BrasaRex.Services.IFileService>().ReadFile(PathDraftList()));
                        if (stored?.FileNames != null)
                            foreach (var f in stored.FileNames)
                                if (!fileToJson.FileNames.Any(o => string.Equals(o.FileName, f.FileName, StringComparison.OrdinalIgnoreCase)))
                                    fileToJson.FileNames.Add(new DraftFileModelJSON { Sequence = ++seq, FileName = f.FileName });
                    }
                    // Any exception in this block, including a failed read or parse of the stored
                    // index, is only logged.
                    var json = Newtonsoft.Json.JsonConvert.SerializeObject(fileToJson);
                    var byteArray = Encoding.UTF8.GetBytes(json);
                    DependencyService.Get<BrasaRex.Services.IFileService>().WriteFile(PathDraftList(), byteArray);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(null, ex);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(null, ex);
            }
            // Returns a fresh load from storage instead of the edited draftList. Callers therefore
            // get the save-time order, the sequences and the page 4 reset that GetDraftList
            // applies, and see only what actually reached the files.
            return GetDraftList();
        }

        /// <summary>
        /// Delete Draft List Data
        /// </summary>
        /// <param name="draftList"></param>
        /// <param name="draftDetailModel"></param>
        /// <returns></returns>
        public static bool DeleteDraftList(DraftDataModel draftList, DraftDetailModelJSON draftDetailModel)
        {
            Helper.PrintDebugJSON(" >> RegisterDraftHelper.DeleteDraftList !! : DraftDataModel", draftList);
            Helper.PrintDebugJSON(" >> RegisterDraftHelper.DeleteDraftList !! : DraftDetailModelJSON", draftDetailModel);
            try
            {
                // The detail file to delete is named by the passed model, and the list entry is
                // matched on the same name, ignoring case. First throws when no entry matches, and
                // the catch below then returns false without deleting anything.
                var filePath = draftDetailModel.FileModel.FileName;
                var delete = draftList.DataList.First(o => o.FileModel.FileName.Equals(draftDetailModel.FileModel.FileName, StringComparison.OrdinalIgnoreCase));
                // The matched list entry is removed by reference. Files are touched only when this
                // removal succeeds.
                var success = draftList.DataList.Remove(delete);
                if (success)
                {
                    // Convert to json
                    var fileToJson = new DraftDataModelJSON();
                    // The rewritten index holds just the remaining entries of draftList,
                    // renumbered from 1 in list order. Unlike SaveDraftList, names that appear
                    // only in the stored index are not carried over.
                    var seq = 0;
                    foreach (var o in draftList.DataList)
                    {
                        seq++;
                        fileToJson.FileNames.Add(new DraftFileModelJSON { Sequence = seq, FileName = o.FileModel.FileName });
                    }

                    // **** *** ** Delete File
                    // Pathe File Name
                    var pathFileName = PathDraftList();

                    // Save File List every
                    try
                    {
                        var json = Newtonsoft.Json.JsonConvert.SerializeObject(fileToJson);
                        var byteArray = Encoding.UTF8.GetBytes(json);
                        // Write errors are discarded without logging, and deletion of the detail
                        // and image files goes on regardless.
                        DependencyService.Get<BrasaRex.Services.IFileService>().WriteFile(pathFileName, byteArray);
                    }
                    catch (Exception) { }

                    // Delete Detail
                    if (!Helper.IsNoValue(filePath))
                    {
                        // Skipped when the name has no value. A failed delete is ignored.
                        try { DependencyService.Get<BrasaRex.Services.IFileService>().DeleteFile(filePath); }
                        catch (Exception) { }
                    }

                    // Delete Image File

                    if (draftDetailModel.ApplyType == DigitalLendingType.Loan)
                    {
                        // Product Loan
                        if (draftDetailModel.Page0.RequestDocumentList != null && draftDetailModel.Page0.RequestDocumentList.Count > 0)
                        {
                            // Loan drafts keep their document photos under Page0, and every other
                            // apply type is treated as credit card and uses
                            // CreditCardRequestDocumentPage. Each image is deleted in its own try
                            // block, so one failure does not stop the rest. The photos removed are
                            // those listed in the passed model, not those in the stored detail
                            // file.
                            foreach (var data in draftDetailModel.Page0.RequestDocumentList)
                            {
                                if (data.Images != null && data.Images.Count > 0)
                                {
                                    foreach (var image in data.Images)
                                    {
                                        try { DependencyService.Get<BrasaRex.Services.IFileService>().DeleteFile(image.Filename); }
                                        catch (Exception) { }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Product CreditCard
                        if (draftDetailModel.CreditCardRequestDocumentPage.RequestDocumentList != null && 
                            draftDetailModel.CreditCardRequestDocumentPage.RequestDocumentList.Count > 0)
                        {
                            // Same per-image deletion as the loan branch, applied to the credit
                            // card document list.
                            foreach (var data in draftDetailModel.CreditCardRequestDocumentPage.RequestDocumentList)
                            {
                                if (data.Images != null && data.Images.Count > 0)
                                {
                                    foreach (var image in data.Images)
                                    {
                                        try { DependencyService.Get<BrasaRex.Services.IFileService>().DeleteFile(image.Filename); }
                                        catch (Exception) { }
                                    }
                                }
                            }
                        }
                    }
                }
                // Reports whether the entry was removed from draftList. Failed file writes or
                // deletes do not change the result.
                return success;
            }
            catch (Exception ex)
            {
                Helper.DebugError(null, ex);
                return false;
            }
        }

        /// <summary>
        /// Delete Draft List Data
        /// </summary>
        /// <param name="draftDetailModel"></param>
        /// <returns></returns>
        public static bool DeleteDraftList(DraftDetailModelJSON draftDetailModel)
        {
            // Loads the current list from storage first, so the entry to delete is matched against
            // what is on file rather than against any list the caller holds.
            return DeleteDraftList(GetDraftList(), draftDetailModel);
        }
        
        /// <summary>
        /// Delete All Draft
        /// </summary>
        /// <param name="custIdMd5">Customer ID md5</param>
        public static void DeleteAllDraft(string custIdMd5)
        {
            // Builds the index name from the given value instead of the connected customer, so
            // this can remove drafts of a customer other than the current connection. The pattern
            // must stay in step with PathDraftList.
            var fileName = Helper.Trim(custIdMd5).Replace(" ", "") + "_dgl_draft_list.json";

            // When there is no index file nothing is read, and the final step below finds nothing
            // to delete either.
            if (DependencyService.Get<BrasaRex.Services.IFileService>().HasFile(fileName))
            {
                byte[] byteArray = null;
                try
                {
                    // On a read error the failure is logged, byteArray stays null, and only the
                    // index deletion at the end runs.
                    byteArray = DependencyService.Get<BrasaRex.Services.IFileService>().ReadFile(fileName);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(null, ex);
                }
                if (byteArray != null)
                {
                    // This parse is outside any try block, so a malformed index throws out of the
                    // method and nothing is deleted, not even the index.
                    var draftDataModel = Deserialize<DraftDataModelJSON>(byteArray);
                    if (draftDataModel?.FileNames != null)
                    {
                        // For each listed draft its photos are removed first and then its detail
                        // file, because the photo names are known only from the detail file.
                        foreach (var data in draftDataModel.FileNames)
                        {
                            // A read or parse error here is logged; the detail file is still
                            // deleted below, but its photos cannot be found.
                            DraftDetailModelJSON deleDetail = null;
                            try
                            {
                                deleDetail = Deserialize<DraftDetailModelJSON>(DependencyService.Get<BrasaRex.Services.IFileService>().ReadFile(data.FileName));
                            }
                            catch (Exception ex)
                            {
                                Helper.DebugError(null, ex);
                            }

                            // Delete all images
                            if (deleDetail != null)
                            {
                                // Same split as DeleteDraftList: Loan uses Page0, and any other
                                // apply type uses the credit card document list. Here each photo
                                // is checked with HasFile before it is deleted, and errors are
                                // ignored.
                                if (deleDetail.ApplyType == DigitalLendingType.Loan)
                                {
                                    // Product Loan
                                    if (deleDetail.Page0.RequestDocumentList != null && deleDetail.Page0.RequestDocumentList.Count > 0)
                                    {
                                        foreach (var dataDoc in deleDetail.Page0.RequestDocumentList)
                                        {
                                            if (dataDoc.Images != null && dataDoc.Images.Count > 0)
                                            {
                                                foreach (var image in dataDoc.Images)
                                                {
                                                    try
                                                    {
                                                        if (DependencyService.Get<BrasaRex.Services.IFileService>().HasFile(image.Filename))
                                                            DependencyService.Get<BrasaRex.Services.IFileService>().DeleteFile(image.Filename);
                                                    }
                                                    catch (Exception) { }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Product CreditCard
                                    if (deleDetail.CreditCardRequestDocumentPage.RequestDocumentList != null && deleDetail.CreditCardRequestDocumentPage.RequestDocumentList.Count > 0)
                                    {
                                        foreach (var dataDoc in deleDetail.CreditCardRequestDocumentPage.RequestDocumentList)
                                        {
                                            if (dataDoc.Images != null && dataDoc.Images.Count > 0)
                                            {
                                                foreach (var image in dataDoc.Images)
                                                {
                                                    try
                                                    {
                                                        if (DependencyService.Get<BrasaRex.Services.IFileService>().HasFile(image.Filename))
                                                            DependencyService.Get<BrasaRex.Services.IFileService>().DeleteFile(image.Filename);
                                                    }
                                                    catch (Exception) { }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Delete Detail
                            try
                            {
                                // The detail file is deleted whether or not it could be parsed
                                // above.
                                if (DependencyService.Get<BrasaRex.Services.IFileService>().HasFile(data.FileName))
                                    DependencyService.Get<BrasaRex.Services.IFileService>().DeleteFile(data.FileName);
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }

            try
            {
                // The index is deleted last, even when it could not be read. In that case the
                // detail files it named remain in storage.
                if (DependencyService.Get<BrasaRex.Services.IFileService>().HasFile(fileName))
                    DependencyService.Get<BrasaRex.Services.IFileService>().DeleteFile(fileName);
            }
            catch (Exception ex) { Helper.DebugError(null, ex); }
        }

        /// <summary>
        /// Convert To DraftDetailModel
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static DraftDetailModelJSON ConvertToDraftDetailModel(RegisterDetailModel model)
        {
            // Assigns each field, so FileModel is the same object as model.DraftFileModel.
            // SaveDateTime is not assigned and keeps the time of construction, which is how each
            // save gets its timestamp. IsAcceptTerm maps to IsAceptTerm, which is stored under
            // "acept". Lookup lists such as ResponseDataLovList have no field in the draft shape
            // and are not carried.
            var d = new DraftDetailModelJSON
            {
                LatestSavePoint = model.LatestSavePoint,
                ApplyType = model.ApplyType,
                Product = model.Product,
                DraftId = model.DraftId,

                NCBRefNo = model.NCBRefNo,
                NCBTerms = model.NCBTerms,
                NCBRefDateTime = model.NCBRefDateTime,
                OTPRefNo = model.OTPRefNo,
                OTPPassword = model.OTPPassword,
                IsAceptTerm = model.IsAcceptTerm,

                Page0 = model.Page0,
                Page1 = model.Page1,
                Page2 = model.Page2,
                Page3 = model.Page3,
                Page3_1 = model.Page3_1,
                Page4 = model.Page4,
                Page5 = model.Page5,

                CreditCardRequestDocumentPage = model.CreditCardRequestDocumentPage,
                CreditCardPage1 = model.CreditCardPage1,
                CreditCardPage2 = model.CreditCardPage2,
                CreditCardPage3 = model.CreditCardPage3,
                CreditCardPage4 = model.CreditCardPage4,
                CreditCardPage4_1 = model.CreditCardPage4_1,
                CreditCardPage5 = model.CreditCardPage5,

                FileModel = model.DraftFileModel
            };
            return d;
        }

        /// <summary>
        /// Convert To RegisterDetailModel
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static RegisterDetailModel ConvertToRegisterDetailModel(DraftDetailModelJSON model)
        {
            // The draft's own fields come from the stored model. The lookup lists (addresses, LOV,
            // branches, accounts, banks, system config, CycleCutList, PromotionZENVAROList,
            // SupCardPercentList) are taken from RegisterDetailModel.Current, since
            // DraftDetailModelJSON has no such fields.
            var d = new RegisterDetailModel
            {
                LatestSavePoint = model.LatestSavePoint,
                ApplyType = model.ApplyType,
                Product = model.Product,
                DraftId = model.DraftId,

                NCBRefNo = model.NCBRefNo,
                NCBTerms = model.NCBTerms,
                NCBRefDateTime = model.NCBRefDateTime,
                OTPRefNo = model.OTPRefNo,
                OTPPassword = model.OTPPassword,
                IsAcceptTerm = model.IsAceptTerm,

                Page0 = model.Page0,
                Page1 = model.Page1,
                Page2 = model.Page2,
                Page3 = model.Page3,
                Page3_1 = model.Page3_1,
                Page4 = model.Page4,
                Page5 = model.Page5,

                CreditCardRequestDocumentPage = model.CreditCardRequestDocumentPage,
                CreditCardPage1 = model.CreditCardPage1,
                CreditCardPage2 = model.CreditCardPage2,
                CreditCardPage3 = model.CreditCardPage3,
                CreditCardPage4 = model.CreditCardPage4,
                CreditCardPage4_1 = model.CreditCardPage4_1,
                CreditCardPage5 = model.CreditCardPage5,

                ResponseDataAddressList = RegisterDetailModel.Current.ResponseDataAddressList,
                ResponseDataLovList = RegisterDetailModel.Current.ResponseDataLovList,
                ResponseDataBranchList = RegisterDetailModel.Current.ResponseDataBranchList,
                ResponseDraftDataList = RegisterDetailModel.Current.ResponseDraftDataList,
                MyAccountList = RegisterDetailModel.Current.MyAccountList,
                MyBankList = RegisterDetailModel.Current.MyBankList,
                MySystemConfigList = RegisterDetailModel.Current.MySystemConfigList,

                DraftFileModel = model.FileModel,

                CycleCutList = RegisterDetailModel.Current.CycleCutList,
                PromotionZENVAROList = RegisterDetailModel.Current.PromotionZENVAROList,
                SupCardPercentList = RegisterDetailModel.Current.SupCardPercentList
            };
            // ClearByCase is called only after every field is filled, and it receives the draft's
            // own ApplyType.
            d.ClearByCase(d.ApplyType);
            return d;
        }

        /// <summary>
        /// RegisterDetailModel
        /// </summary>
        /// <returns></returns>
        public static void ConvertDraftToRegisterDetailModel(RegisterDetailModel modelRef, RegisterDetailModel model)
        {
            // Writes onto an existing instance instead of returning a new one, so anything holding
            // modelRef sees the loaded values. ApplyType and Product are not copied, so modelRef
            // keeps its own values for them.
            modelRef.LatestSavePoint = model.LatestSavePoint;
            modelRef.DraftId = model.DraftId;

            modelRef.NCBRefNo = model.NCBRefNo;
            modelRef.NCBTerms = model.NCBTerms;
            modelRef.NCBRefDateTime = model.NCBRefDateTime;
            modelRef.OTPRefNo = model.OTPRefNo;
            modelRef.OTPPassword = model.OTPPassword;
            modelRef.IsAcceptTerm = model.IsAcceptTerm;

            modelRef.Page0 = model.Page0;
            modelRef.Page1 = model.Page1;
            modelRef.Page2 = model.Page2;
            modelRef.Page3 = model.Page3;
            modelRef.Page3_1 = model.Page3_1;
            modelRef.Page4 = model.Page4;
            modelRef.Page5 = model.Page5;

            modelRef.CreditCardRequestDocumentPage = model.CreditCardRequestDocumentPage;
            modelRef.CreditCardPage1 = model.CreditCardPage1;
            modelRef.CreditCardPage2 = model.CreditCardPage2;
            modelRef.CreditCardPage3 = model.CreditCardPage3;
            modelRef.CreditCardPage4 = model.CreditCardPage4;
            modelRef.CreditCardPage4_1 = model.CreditCardPage4_1;
            modelRef.CreditCardPage5 = model.CreditCardPage5;

            // Unlike the conversion to the stored shape, the lookup lists are carried over too,
            // taken from the source model.
            modelRef.ResponseDataAddressList = model.ResponseDataAddressList;
            modelRef.ResponseDataLovList = model.ResponseDataLovList;
            modelRef.ResponseDataBranchList = model.ResponseDataBranchList;
            modelRef.ResponseDraftDataList = model.ResponseDraftDataList;
            modelRef.MyAccountList = model.MyAccountList;
            modelRef.MyBankList = model.MyBankList;
            modelRef.MySystemConfigList = model.MySystemConfigList;

            modelRef.DraftFileModel = model.DraftFileModel;

            modelRef.CycleCutList = model.CycleCutList;
            modelRef.PromotionZENVAROList = model.PromotionZENVAROList;
            modelRef.SupCardPercentList = model.SupCardPercentList;
        }

        /// <summary>
        /// DraftDate Model
        /// </summary>
        public class DraftDataModel
        {
            /// <summary>
            /// Items Total
            /// </summary>
            public int Total { get; set; }

            /// <summary>
            /// Data List
            /// </summary>
            public List<DraftDetailModelJSON> DataList { get; set; } = new List<DraftDetailModelJSON>();
        }

        /// <summary>
        /// DraftData Model JSON
        /// </summary>
        public class DraftDataModelJSON
        {
            /// <summary>
            /// The index file has the shape {"data":[{"fn":...,"s":...,"cdt":...}]}. The list
            /// starts empty, but a null "data" value in the file leaves FileNames null, which
            /// GetDraftList, DeleteAllDraft and SaveDraftList check for.
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "data")]
            public List<DraftFileModelJSON> FileNames { get; set; } = new List<DraftFileModelJSON>();
        }

        /// <summary>
        /// Draft File Model JSON
        /// </summary>
        public class DraftFileModelJSON
        {
            /// <summary>
            /// The bare file name given to the file service. Every comparison against it in this
            /// class ignores case.
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "fn")]
            public string FileName { get; set; }

            /// <summary>
            /// Defaults to 1 for a new entry. SaveDraftList and DeleteDraftList write 1-based list
            /// positions, and GetDraftList replaces them in memory with the newest-first rank.
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "s")]
            public int Sequence { get; set; } = 1;

            /// <summary>
            /// Set to the local time when the object is created, and stored in the index.
            /// GetDraftList overwrites it with the detail's own SaveDateTime after loading.
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "cdt")]
            public DateTime? SaveDateTime { get; set; } = DateTime.Now;
        }

        /// <summary>
        /// DraftData Detail Model JSON
        /// </summary>
        public class DraftDetailModelJSON
        {
            /// <summary>
            /// Default Data = 0
            /// GetLOV = 1
            /// SubmitNCB OTP = 2
            /// Submit Register = 3
            /// ResultSuccess = 4
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "spt")]
            public int LatestSavePoint { get; set; } = 1;

            /// <summary>
            ///  DGL_SP_GET_DRAFT_REGISTER
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
            public string DraftId { get; set; }

            /// <summary>
            /// Digtial Lending Type
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "t")]
            public DigitalLendingType ApplyType { get; set; }

            /// <summary>
            /// NCB Ref No
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "ncbno")]
            public string NCBRefNo { get; set; }

            /// <summary>
            ///  NCB Terms
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "ncbterms")]
            public string NCBTerms { get; set; }

            /// <summary>
            /// NCB Ref DateTime
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "ncbdate")]
            public DateTime? NCBRefDateTime { get; set; }

            /// <summary>
            /// OTP Ref No
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "otp")]
            public string OTPRefNo { get; set; }

            /// <summary>
            /// OTP Password
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "otppwd")]
            public string OTPPassword { get; set; }

            /// <summary>
            /// Accept Term
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "acept")]
            public bool IsAceptTerm { get; set; }

            /// <summary>
            /// Product
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "p")]
            public DTO.DigitalLending.DGLProductEntity Product { get; set; } = new DTO.DigitalLending.DGLProductEntity();

            /// <summary>
            /// Request Document
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "pl0")]
            public RequestDocumentModelPage Page0 { get; set; } = new RequestDocumentModelPage();


            /// <summary>
            /// Page One
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "pl1")]
            public RegisterDetailModelPage1 Page1 { get; set; } = new RegisterDetailModelPage1();

            /// <summary>
            /// Page Two
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "pl2")]
            public RegisterDetailModelPage2 Page2 { get; set; } = new RegisterDetailModelPage2();

            /// <summary>
            /// Page Three
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "pl3")]
            public RegisterDetailModelPage3 Page3 { get; set; } = new RegisterDetailModelPage3();

            /// <summary>
            /// Page Three 1
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "pl3_1")]
            public RegisterDetailModelPage3_1 Page3_1 { get; set; } = new RegisterDetailModelPage3_1();

            /// <summary>
            /// Page Four
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "pl4")]
            public RegisterDetailModelPage4 Page4 { get; set; } = new RegisterDetailModelPage4();

            /// <summary>
            /// Page Five
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "pl5")]
            public RegisterDetailModelPage5 Page5 { get; set; } = new RegisterDetailModelPage5();

            /// <summary>
            /// Credit Card Request Document
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "pc0")]
            public RegisterDetailModelCreditCardRequestDocumentPage CreditCardRequestDocumentPage { get; set; } = new RegisterDetailModelCreditCardRequestDocumentPage();

            /// <summary>
            /// Credit Card Page One
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "pc1")]
            public RegisterDetailModelCreditCardPage1 CreditCardPage1 { get; set; } = new RegisterDetailModelCreditCardPage1();

            /// <summary>
            /// Credit Card Page Two
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "pc2")]
            public RegisterDetailModelCreditCardPage2 CreditCardPage2 { get; set; } = new RegisterDetailModelCreditCardPage2();

            /// <summary>
            /// Credit Card Page Three
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "pc3")]
            public RegisterDetailModelCreditCardPage3 CreditCardPage3 { get; set; } = new RegisterDetailModelCreditCardPage3();

            /// <summary>
            /// Credit Card Page Four
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "pc4")]
            public RegisterDetailModelCreditCardPage4 CreditCardPage4 { get; set; } = new RegisterDetailModelCreditCardPage4();

            /// <summary>
            /// Credit Card Page Four 1
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "pc4_1")]
            public RegisterDetailModelCreditCardPage4_1 CreditCardPage4_1 { get; set; } = new RegisterDetailModelCreditCardPage4_1();

            /// <summary>
            /// Credit Card Page Five
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "pc5")]
            public RegisterDetailModelCreditCardPage5 CreditCardPage5 { get; set; } = new RegisterDetailModelCreditCardPage5();

            /// <summary>
            /// File Model
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "fn")]
            public DraftFileModelJSON FileModel { get; set; } = new DraftFileModelJSON();

            /// <summary>
            /// The draft's save time. It is set to the local time when the object is created, and
            /// on reading a file it is replaced by the stored "cdt" value. If the file has no
            /// "cdt", the time of loading is kept. GetDraftList orders drafts by it and compares
            /// its day with today to decide the page 4 reset.
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "cdt")]
            public DateTime? SaveDateTime { get; set; } = DateTime.Now;
        }
    }
}

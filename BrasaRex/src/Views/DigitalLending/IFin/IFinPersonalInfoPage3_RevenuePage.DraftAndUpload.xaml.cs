/*
 * Checks two earlier-employer fields when they lose focus, saves the shared draft model to local
 * storage, and uploads one document. SaveDraftData serializes IFinSaveDraftModel.Instance, adds a
 * checksum, and inserts or updates the local row for IFinModel.Instance.DraftId.
 * TryUploadDocToDestination sends the file once. On error X09 it polls every five seconds until a
 * configured deadline, resending the file when told to.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Util;
using BrasaRex.Views.Custom;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin
{
	public partial class IFinPersonalInfoPage3_RevenuePage : ContentPage
	{
		private void EntryOldCompanyName_Unfocused(object sender, FocusEventArgs e)
		{
			// Both handlers only show an alert when the field is empty; they do not block leaving
			// the field.
			if (!Helper.ValidateNotNull(EntryOldCompanyName))
			{
				AlertMessage(IFinResources.ifin_alert_message_fullfill);
				return;
			}
		}
		private void EntryOldCompanySalary_Unfocused(object sender, FocusEventArgs e)
		{
			if (!Helper.ValidateNotNull(EntryOldCompanySalary))
			{
				AlertMessage(IFinResources.ifin_alert_message_fullfill);
				return;
			}
		}

		private void SaveDraftData()
		{
			var saveData = IFinHelper.IFinSerialize(IFinSaveDraftModel.Instance);
			var code = IFinHelper.IFinCalculateChecksum(saveData);
			var draft = new IFinModel.IFinDraftDatabase()
			{
				DraftID = IFinModel.Instance.DraftId,
				SaveData = saveData,
				SaveDraftDate = DateTime.Now,
				LastSavePoint = 5,
				Code = code
			};
			var dataAccess = new IFinDataAccess();
			// Collects the local row IDs of every stored draft with the same DraftId, to choose
			// between insert and update.
			var draftIDs = dataAccess.ConnectDBGetItems().Where(i => i.DraftID == IFinModel.Instance.DraftId).Select(i => i.ID).ToList();
			if (draftIDs.Count() == 0)
			{
				dataAccess.ConnectDBSaveItem(draft);
			}
			else
			{
				// If several rows match, only the last ID is reused, so that row is overwritten
				// and the others are left as they are.
				draft.ID = draftIDs.LastOrDefault();
				dataAccess.ConnectDBSaveItem(draft);
			}
		}
		private async Task<ResultEntity> TryUploadDocToDestination(string _draftId, int _sequence, byte[] _fileBytes, string _docCode, string _cifNo, string _fileName)
		{
			var min = await IFinHelper.GetSysConfigValue("DELAY_TIMEOUT_MIN", false);
			// The deadline is the configured number of minutes from now; for example, a value of 5
			// gives now plus five minutes.
			DateTime expireTime = DateTime.Now.AddMinutes(Helper.ObjToInt(min, 5));
			string draftId = _draftId;
			int sequence = _sequence;
			byte[] fileBytes = _fileBytes;
			string docCode = _docCode;
			string cifNo = _cifNo;
			string fileName = _fileName;
			var result = await PrinoMex.Current.Connection.IFinSaveImageToFileServer(draftId, sequence, fileBytes, docCode, cifNo, fileName);
			// Error 99999 returns at once. Success and any other error skip the loop and reach the
			// final return unchanged.
			if (result.IsError() && result.ErrorCode == "99999")
			{
				return result;
			}
			else if (result.IsError() && result.ErrorCode == "X09")
			{
				while (true)
				{
					try
					{
						// Past the deadline, the loop ends with a built network error that still
						// carries code X09.
						if (DateTime.Now > expireTime)
						{
							result = new ResultEntity()
							{
								ErrorCode = "X09",
								ErrorMessage = StringResources.error_message_network + " (X09)"
							};
							break;
						}
						await Task.Delay(5000);
						result = await PrinoMex.Current.Connection.IFinUploadDocumentToDestinationInterval();
						// A status of -1 resends the file, 1 to 9 waits again, and 10 stops. Any
						// other value, or an exception swallowed by the catch, also polls again
						// until the deadline.
						if (result.ResultValue == "-1")
						{
							result = await PrinoMex.Current.Connection.IFinSaveImageToFileServer(draftId, sequence, fileBytes, docCode, cifNo, fileName);
							continue;
						}
						else if (Helper.ObjToInt(result.ResultValue) >= 1 && Helper.ObjToInt(result.ResultValue) <= 9)
						{
							continue;
						}
						else if (result.ResultValue == "10")
						{
							break;
						}
					}
					catch (Exception) { }
				}
			}
			return result;
		}
	}
}

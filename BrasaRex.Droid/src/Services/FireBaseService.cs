/*
 * Deletes the Firebase instance id on a background task and records, in PrinoMex.Current, when it
 * was done or for which app version. ForceDeleteToken deletes it at most once per 30-day window,
 * or at once when no date is stored; DoForceDeleteToken deletes it every time.
 */
using System;
using Firebase.Iid;
using BrasaRex.Services;
using BrasaRex.SAL;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.FireBaseService))]
namespace BrasaRex.Droid.Services
{
    public class FireBaseService : IFireBaseService
    {
        public void ForceDeleteToken()
        {
            var LastDeletedate = PrinoMex.Current.ForceDeleteTokenDate;
            Task.Run(() =>
            {
                if (LastDeletedate != null)
                {
                    DateTime lastDeleteDate = Convert.ToDateTime(LastDeletedate);
                    // Only dates are compared: a delete on day 1 sets the threshold to day 31, so
                    // deletion runs again from day 32.
                    if (DateTime.Now.Date > lastDeleteDate.AddDays(30).Date)
                    {
                        FirebaseInstanceId.Instance.DeleteInstanceId();
                        PrinoMex.Current.ForceDeleteTokenDate = DateTime.Now;
                    }
                }
                else
                {
                    FirebaseInstanceId.Instance.DeleteInstanceId();
                    PrinoMex.Current.ForceDeleteTokenDate = DateTime.Now;
                }
            });
        }

        public void DoForceDeleteToken()
        {
            Task.Run(() => {
                FirebaseInstanceId.Instance.DeleteInstanceId();
                PrinoMex.Current.ForceDeletedTokenAppVersion = SAL.PrinoMex.Version;
            });
        }
    }
}

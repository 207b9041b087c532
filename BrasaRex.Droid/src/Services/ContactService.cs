/*
 * Opens the system contact picker, filtered to phone-number entries, from the current activity. It
 * starts the picker for a result under request code 2000, so the chosen contact arrives in that
 * activity's result callback rather than as a return value. ContactRequestAccess always reports
 * true.
 */
using Plugin.CurrentActivity;
using BrasaRex.Services;
using Android.Content;
using Android.Graphics;
using Android.Provider;
using Android.Runtime;
using Java.Util;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.ContactService))]
namespace BrasaRex.Droid.Services
{
    public class ContactService : IContactService
    {
        const int REQUEST_CODE_PICK_CONTACT = 2000;

        public void SelectContact()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            Intent intent = new Intent(Intent.ActionPick, ContactsContract.Contacts.ContentUri);
            intent.SetType(ContactsContract.CommonDataKinds.Phone.ContentType);
            activity.StartActivityForResult(intent, REQUEST_CODE_PICK_CONTACT);
        }

        public bool ContactRequestAccess()
        {
            return true;
        }
    }
}

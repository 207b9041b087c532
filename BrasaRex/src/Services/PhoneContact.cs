/*
 * Data holder for one contact, made of settable strings for ids, name, number and image file name.
 */
using Xamarin.Forms;

namespace BrasaRex.Services
{
    public class PhoneContact
    {
        public string ID { get; set; }
        public string Name { get; set; }

        public string Number { get; set; }

        public string ContactID { get; set; }

        public string ImageFileName { get; set; }
    }
}

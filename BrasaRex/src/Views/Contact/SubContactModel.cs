/*
 * Plain data holders for the contact screen: each GroupContactModel is a list of SubContactModel
 * entries under one header.
 */
using BrasaRex.SAL;
using System.Collections.ObjectModel;

namespace BrasaRex.Views.Contact
{
    public class SubContactModel
    {
        public string ContactName { get; set; }
        public string TelNO { get; set; }
        public string LogoPath { get; set; }
        public int ParentContactID { get; set; }
        public int ContactID { get; set; }

        public string Email { get; set; }
        public string Twitter { get; set; }
        public string Facebook { get; set; }
        public string Website { get; set; }

        /// <summary>
        /// Worked out again on each read: a screen width of 320 or less gives 13, while a width of
        /// 375 gives 17.
        /// </summary>
        public double ContactNameFontSize => DeviceInfo.Current.ScreenWidth <= 320 ? 13 : 17;
    }

    public class GroupContactModel : ObservableCollection<SubContactModel>
    {
        public string GroupHeader { get; set; }
        public int ContectID { get; set; }
    }
}

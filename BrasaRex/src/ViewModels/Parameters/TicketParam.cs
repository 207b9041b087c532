/*
 * Bindable data for a result page: an image, a title, a message, a list of detail lines and a
 * reference number with its label. The detail lines are joined into one display string. Setting
 * MessageDetail rebuilds that string and subscribes to the collection, so later adds or removes
 * rebuild it too. The page forwards its done tap and its appearing event here. A DoneClicked
 * handler replaces the default of popping the page.
 */
using BrasaRex.DTO;
using BrasaRex.ViewModels.Base;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Parameters
{
    public class TicketParam : ExtendedBindableObject
    {
        public event Func<Page, Task> DoneClicked;

        public event EventHandler PageAppearing;

        /// <summary>
        /// Default image until a caller sets another.
        /// </summary>
        string imageFileName = "display_bigotp_success.png";

        public string ImageFileName
        {
            get
            {
                return this.imageFileName;
            }
            set
            {
                this.SetProperty(ref this.imageFileName, value, nameof(this.ImageFileName));
            }
        }

        string title;
        public string Title
        {
            get { return this.title; }
            set
            {
                this.SetProperty(ref this.title, value);
            }
        }

        string message;
        public string Message
        {
            get { return this.message; }
            set
            {
                this.SetProperty(ref this.message, value);
            }
        }

        ObservableCollection<string> messageDetail;
        public ObservableCollection<string> MessageDetail
        {
            get { return this.messageDetail; }
            set
            {
                this.SetProperty(ref this.messageDetail, value);
                UpdateMessageDetailDisplay();
                // Each assignment adds a handler to the newly set collection, so changes made to
                // it in place keep MessageDetailDisplay current.
                this.messageDetail.CollectionChanged += delegate (object sender, NotifyCollectionChangedEventArgs e)
                {
                    UpdateMessageDetailDisplay();
                };
            }
        }
        /// <summary>
        /// Read-only for binding; only UpdateMessageDetailDisplay writes it.
        /// </summary>
        public string MessageDetailDisplay { get; private set; }

        string referenceNoTitle;
        public string ReferenceNoTitle
        {
            get { return this.referenceNoTitle; }
            set
            {
                this.SetProperty(ref this.referenceNoTitle, value);
            }
        }

        string referenceNo;
        public string ReferenceNo
        {
            get { return this.referenceNo; }
            set
            {
                this.SetProperty(ref this.referenceNo, value);
            }
        }

        public TicketParam()
        {
        }

        public async Task OnDoneClicked(Page page)
        {
            // With no subscriber the page is popped here. Otherwise the handler decides what
            // happens, and this method does not pop the page. With several subscribers all of them
            // run, but only the Task returned by the last one is awaited.
            if (this.DoneClicked == null)
            {
                await ExtentionStaticClass.PopPage(page);
            }
            else
            {
                await this.DoneClicked(page);
            }
        }

        public void OnPageAppearing(object sender)
        {
            PageAppearing?.Invoke(sender, EventArgs.Empty);
        }

        private void UpdateMessageDetailDisplay()
        {
            // Each item is followed by Environment.NewLine. For example, items "A" and "B" give
            // "A", newline, "B", newline. PropertyChanged is raised after each item is appended.
            this.MessageDetailDisplay = "";
            foreach (var item in this.messageDetail)
            {
                this.MessageDetailDisplay += item + System.Environment.NewLine;
                this.OnPropertyChanged(nameof(MessageDetailDisplay));
            }
        }
    }
}

/*
 * Builds the display state for an advisory privilege screen from an AdvisoryDetail, then sends the
 * customer's advisory request for a chosen topic. The constructor reads the customer IDs from the
 * current session, picks the English or Thai texts by the app language, and fills a topic-name
 * list that starts with a resource title. It also sizes the banner from the screen width.
 * AddAdvisoryRequest relies on the customer ID and advisory data captured by the constructor, so
 * it only works after construction has succeeded.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using BrasaRex.DTO.Prime;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.ViewModels.Base;

namespace BrasaRex.ViewModels.Advisory
{
    public class AdvisoryViewModel : ViewModelBase
    {
        /// <summary>
        /// Kept after construction because AddAdvisoryRequest reads its PrivilegeId.
        /// </summary>
        private AdvisoryDetailEntity _advisoryData;
        private string _citizenID;
        /// <summary>
        /// Captured once in the constructor and sent with every advisory request from this
        /// instance.
        /// </summary>
        private string _custID;
        private string _bannerImgPath;
        private string _privilegeName;
        private string _detail;
        private string _condition;
        private string _conditionName;
        private ObservableCollection<TopicEntity> _topicsList;
        private ObservableCollection<string> _topicName;
        private string _topicsText;
        private double _setHeight;
        public string BannerImgPath
        {
            get { return _bannerImgPath; }
            set
            {
                _bannerImgPath = value;
                OnPropertyChanged(nameof(BannerImgPath));
            }
        }
        public string PrivilegeName
        {
            get { return _privilegeName; }
            set
            {
                _privilegeName = value;
                OnPropertyChanged(nameof(PrivilegeName));
            }
        }
        public string Detail
        {
            get { return _detail; }
            set
            {
                _detail = value;
                OnPropertyChanged(nameof(Detail));
            }
        }
        public string Condition
        {
            get { return _condition; }
            set
            {
                _condition = value;
                OnPropertyChanged(nameof(Condition));
            }
        }
        public string ConditionName
        {
            get { return _conditionName; }
            set { _conditionName = value;
                OnPropertyChanged(nameof(ConditionName));
            }
        }
        public ObservableCollection<TopicEntity> TopicsList
        {
            get { return _topicsList; }
            set
            {
                _topicsList = value;
                OnPropertyChanged(nameof(TopicsList));
            }
        }

        /// <summary>
        /// Index 0 holds the title, so the name of TopicsList[i] sits at index i + 1.
        /// </summary>
        public ObservableCollection<string> TopicsListName
        {
            get { return _topicName; }
            set
            {
                _topicName = value;
                OnPropertyChanged(nameof(TopicsListName));
            }
        }

        public string TopicsText
        {
            get { return _topicsText; }
            set
            {
                _topicsText = value;
                OnPropertyChanged(nameof(TopicsText));
            }
        }
        public double SetHeight
        {
            get { return _setHeight; }
            set
            {
                _setHeight = value;
                OnPropertyChanged(nameof(SetHeight));
            }
        }
        /// <summary>
        /// The whole body is inside a try with an empty catch, so a null info or missing profile
        /// stops the setup partway and leaves the later properties at their defaults.
        /// TopicsListName is created first, so it is non-null even then.
        /// </summary>
        public AdvisoryViewModel(AdvisoryDetail info) : base(null)
        {
            try
            {
                TopicsListName = new ObservableCollection<string>();
                _citizenID = PrinoMex.Current.CustomerProfile.CitizenID;
                _custID = PrinoMex.Current.Connection.CustomerID;
                _advisoryData = info.PrivilegeAdvisoryDetail;
                TopicsList = _advisoryData.AdvisoryList;
                // Inserted into the still-empty collection, so the title stays ahead of every
                // topic name added below.
                TopicsListName.Insert(0, PrimeResources.advisory_topic_title);
                // Only the exact value "en" selects English; any other value, including null,
                // falls through to the Thai texts.
                if (PrinoMex.Current.Language == "en")
                {
                    BannerImgPath = _advisoryData.BannerImgPathEN;
                    PrivilegeName = _advisoryData.PrivilegeNameEN;
                    Detail = _advisoryData.DetailEN;
                    // ConditionName reuses the privilege name rather than a separate condition
                    // title.
                    ConditionName = _advisoryData.PrivilegeNameEN;
                    Condition = _advisoryData.ConditionEN;
                    foreach (var item in _advisoryData.AdvisoryList)
                    {
                        TopicsListName.Add(item.AdvisoryEN);
                    }
                }
                else
                {
                    BannerImgPath = _advisoryData.BannerImgPathTH;
                    PrivilegeName = _advisoryData.PrivilegeNameTH;
                    Detail = _advisoryData.DetailTH;
                    ConditionName = _advisoryData.PrivilegeNameTH;
                    Condition = _advisoryData.ConditionTH;
                    foreach (var item in _advisoryData.AdvisoryList)
                    {
                        TopicsListName.Add(item.AdvisoryTH);
                    }
                }

                // The banner height tracks the width; for example, a width of 375 gives 375 ×
                // 0.5333… = 200.
                SetHeight = DeviceInfo.Current.ScreenWidth * 0.53333333333333333;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Any exception, including one from a constructor that failed so _advisoryData is null, is
        /// swallowed and a new empty PrimeResponseEntity is returned. If the connection itself
        /// returns null, null is passed on.
        /// </summary>
        public async Task<PrimeResponseEntity> AddAdvisoryRequest(string selectTopic, string text)
        {
            var response = new PrimeResponseEntity();
            try
            {
                response = await PrinoMex.Current.Connection.AddAdvisoryRequest(_custID,
                    _advisoryData.PrivilegeId, selectTopic, text);
            }
            catch (Exception)
            {
            }

            return response;
        }
    }
}

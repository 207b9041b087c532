using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using System;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    /// <summary>
    /// View Menu được tạo code
    /// </summary>
    public class TravelCardCustomMenu : AbsoluteLayout
    {

        /// <summary>
        /// Sự kiện TAP Menu
        /// </summary>
        private TapGestureRecognizer _tapGestureRecognizer;
        public TapGestureRecognizer TapGesture
        {
            get
            {
                return this._tapGestureRecognizer;
            }
            set
            {
                this._tapGestureRecognizer = value;
            }
        }


        /// <summary>
        /// Menu View
        /// </summary>
        private TravelCardMenu _menu;
        public TravelCardMenu Menu
        {
            get
            {
                return this._menu;
            }
        }

        /// <summary>
        /// Font chữ có tự điều chỉnh hay không
        /// </summary>
        private const bool DYNAMIC_FONT = false;
        /// <summary>
        /// Title menu
        /// </summary>
        private CustomLabel _text;
        public CustomLabel Text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }


        /// <summary>
        /// Icon menu
        /// </summary>
        private Image _icon;
        public Image Icon
        {
            get
            {
                return this._icon;
            }
            set
            {
                this._icon = value;
            }
        }

        /// <summary>
        /// Khởi tạo Menu item cho các tính năng có trong Thẻ sinh viên
        /// </summary>
        /// <param name="menu">Tính năng</param>
        /// <param name="topMargin">Khoảng cách phía trên</param>
        /// <param name="isLastRow">Có phải dòng cuối hay không</param>
        public TravelCardCustomMenu(TravelCardMenu menu, int topMargin = 16, bool isLastRow = false)
        {
            this._menu = menu;
            // The enum name, lowercased, is the shared key for both the embedded icon resource and
            // the localized title. Renaming a TravelCardMenu value needs a matching
            // menu_<name>.png and menu_<name> resource string.
            string name = menu.ToString().ToLower();

            #region XỬ LÝ TẠO VIEW CHO GIAO DIỆN MENU

            this.BackgroundColor = Color.White;

            // Icon
            this._icon = new Image
            {
                Source = ImageSource.FromResource("BrasaRex.Images.TravelCard.Menu.menu_" + name + ".png"),
                Aspect = Aspect.AspectFit
            };

            // Nhãn này sẽ hiển thị cho mỗi item
            this._text = new CustomLabel
            {
                Text = TravelCardResources.ResourceManager.GetString("menu_" + name),
                TextColor = (Color) Application.Current.Resources["BlackColor"],
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(-2, 0),
                LineHeight = 14,
            };
            this._text.SetDynamicResource(Label.StyleProperty, "Style-Label-TVCMenu");

            // Icon nằm trên Label
            this.Children.Add(this._icon, new Rectangle(0.5, topMargin, 120, 30), AbsoluteLayoutFlags.XProportional);

            // Label nằm dưới Icon
            this.Children.Add(this._text, new Rectangle(0, 33 + topMargin, 1, 55), AbsoluteLayoutFlags.WidthProportional);

            #endregion




            #region XỬ LÝ SỰ KIỆN TAP

            // The tile passes its own feature as CommandParameter, so one Command can serve every
            // tile. The shown code assigns no Command; a caller must set one through TapGesture.
            this._tapGestureRecognizer = new TapGestureRecognizer
            {
                CommandParameter = menu
            };
            this.GestureRecognizers.Add(this._tapGestureRecognizer);

            #endregion




            #region XỬ LÝ CÁC DÒNG PHÂN CÁCH

            // Dòng phân tách theo chiều dọc
            BoxView HLine = new BoxView()
            {

                HeightRequest = 1,
                Style = (Style) Application.Current.Resources["LineListView"]
            };

            // All flags are proportional here, so (1, .5, .01, 1) gives a full-height line 1% of
            // the tile wide, pinned to the right edge.
            this.Children.Add(
                    HLine,
                    new Rectangle(
                            1, .5, .01, 1
                    ),
                    AbsoluteLayoutFlags.All
            );


            // Dòng phân tách theo chiều ngang
            if (!isLastRow)
            {
                // This line is left off the last row, so the grid gets no bottom border.
                BoxView VLine = new BoxView
                {
                    HeightRequest = 1,
                    Style = (Style) Application.Current.Resources["LineListView"]
                };
                // Proportional (.5, 1, 1, .01) gives a full-width line 1% of the tile high, pinned
                // to the bottom edge.
                this.Children.Add(
                        VLine,
                        new Rectangle(
                                .5, 1, 1, .01
                        ),
                        AbsoluteLayoutFlags.All
                );

            }

            #endregion
        }
    }
}

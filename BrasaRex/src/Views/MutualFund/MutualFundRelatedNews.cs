/*
 * Builds a vertical block of related-news entries. For each entry it stacks a bold topic label, a
 * gray detail label and a thin divider line. Colors and styles are read from application
 * resources, so those keys must exist when it runs. A null list or an empty Related collection
 * gives an empty, styled block.
 */
using Xamarin.Forms;
using System.Collections.Generic;
using BrasaRex.DTO;

namespace BrasaRex.Views.MutualFund
{
    public class MutualFundRelatedNews : StackLayout
    {
        public MutualFundRelatedNews(MutualFundRelatedNewsList list)
        {
            Spacing = 0;
            Padding = 0;
            // Only the left and top are offset; the right and bottom margins stay zero.
            Margin = new Thickness(20, 30, 0, 0);
            BackgroundColor = (Color)Application.Current.Resources["WhiteGrayColor"];

            if (list != null)
            {
                if (list.Related != null && list.Related.Count > 0)
                {
                    foreach (MutualFundRelatedNewsEntity item in list.Related)
                    {
                        // The 120-unit right margin keeps the topic text narrower than the detail
                        // text below it.
                        Label topic = new Label
                        {
                            Text = ExtentionStaticClass.GetValueOrDefault(item.RelatedNews, ""),
                            Margin = new Thickness(0, 0, 120, 0)
                        };
                        // A dynamic resource keeps the label tied to the style key, so later
                        // changes to that style still apply.
                        topic.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

                        Label detail = new Label
                        {
                            Text = ExtentionStaticClass.GetValueOrDefault(item.RelatedNewsDetail, ""),
                            Margin = new Thickness(0, 5, 0, 0),
                            TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                        };
                        detail.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");

                        // A divider follows every entry, including the last one, with 20 units of
                        // space above and below it.
                        BoxView answerBox = new BoxView
                        {
                            Margin = new Thickness(0, 20, 0, 20),
                            HeightRequest = 1,
                            Style = (Style)Application.Current.Resources["LineListView"]
                        };

                        // The order of these adds sets the on-screen order of topic, detail and
                        // divider.
                        Children.Add(topic);
                        Children.Add(detail);
                        Children.Add(answerBox);

                    }
                }
             
            }
           
        }
    }
}

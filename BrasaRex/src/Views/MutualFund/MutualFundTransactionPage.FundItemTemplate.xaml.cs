/*
 * Builds one list cell for a mutual fund item: a ViewCell wrapping a vertical stack that holds a
 * fixed-height absolute layout with two logo images, a fund code label, a fund name label and a
 * thin separator line. Each image and label is bound by path to the item's data context, and the
 * images are registered by name in a name scope owned by the cell. The separator's style is looked
 * up once through FindStaticResource, which tries each entry in parentValues in order and then the
 * application resources. PageTemplateScope holds the same parent list plus the owning page.
 */
using BrasaRex.Services.MutualFund;
using BrasaRex.ViewModels.MutualFund;
using BrasaRex.Views.Custom;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundTransactionPage : ContentPage
    {
        private sealed partial class FundItemTemplate
        {
            // The elements whose resources FindStaticResource searches before the application's.
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var __top = new ViewCell();
                // The scope is attached to this cell, so each cell built by this method gets its
                // own names and the two registered image names don't collide across cells.
                var __nameScope = new NameScope();
                NameScope.SetNameScope(__top, __nameScope);

                var __stack1 = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var __layout1 = new AbsoluteLayout()
                {
                    Margin = new Thickness(0, 10, 0, 0),
                    HeightRequest = 80
                };

                var __Image1_binding_1 = new Binding
                {
                    Path = "UriImageSourceDefault",
                };
                var __Image1 = new Image
                {
                    StyleId = "imgFundGroupLogoDefault",
                    WidthRequest = 40,
                    HeightRequest = 40,
                    Margin = new Thickness(16, 0, 0, 0)
                };
                ((INameScope)__nameScope).RegisterName("imgFundGroupLogoDefault", __Image1);
                // Width and height of -1 mean auto-size, so the image takes its own 40 by 40
                // request at x 5, y 8.
                AbsoluteLayout.SetLayoutBounds(__Image1, new Rectangle(5, 8, -1, -1));

                __Image1.SetBinding(Image.SourceProperty, __Image1_binding_1);
                __layout1.Children.Add(__Image1);
                var __Image2_binding_1 = new Binding
                {
                    Path = "UriImageSource",
                };
                var __Image2 = new Image
                {
                    StyleId = "imgFundGroupLogo",
                    WidthRequest = 40,
                    HeightRequest = 40,
                    Margin = new Thickness(16, 0, 0, 0)
                };
                ((INameScope)__nameScope).RegisterName("imgFundGroupLogo", __Image2);
                // Same bounds as the default logo, and added after it, so this image is drawn over
                // the default one in the same spot.
                AbsoluteLayout.SetLayoutBounds(__Image2, new Rectangle(5, 8, -1, -1));

                __Image2.SetBinding(Image.SourceProperty, __Image2_binding_1);
                __layout1.Children.Add(__Image2);
                var __Label1_binding_1 = new Binding
                {
                    Path = "FundCode",
                };
                var __Label1 = new Label();
                // An x of 80 clears the logo, which spans from 5 plus its 16 margin, so 21, to 61.
                AbsoluteLayout.SetLayoutBounds(__Label1, new Rectangle(80, 0, -1, -1));

                __Label1.SetBinding(Label.TextProperty, __Label1_binding_1);
                // A dynamic resource, unlike the separator's style, follows later changes to the
                // resource under this key.
                __Label1.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Wealth-AssetCompanyHeader");
                __layout1.Children.Add(__Label1);
                var __Label2_binding_1 = new Binding
                {
                    Path = "FundNameDisplay",
                };
                // The 100 right margin keeps the name clear of the row's right side; text past two
                // lines ends in an ellipsis.
                var __Label2 = new Label
                {
                    Margin = new Thickness(0, 3, 100, 0),
                    MaxLines = 2,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                AbsoluteLayout.SetLayoutBounds(__Label2, new Rectangle(80, 25, -1, -1));

                __Label2.SetBinding(Label.TextProperty, __Label2_binding_1);
                __Label2.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Wealth-SubBody-14");
                __layout1.Children.Add(__Label2);
                // If the key is found nowhere, the lookup returns null and the line gets a null
                // style.
                var __BoxView1 = new BoxView
                {
                    Style = (Style)FindStaticResource("LineListView"),
                    Margin = new Thickness(20, 0, 0, 0)
                };
                // Sits at y 75 inside the 80-high layout, 500 wide and 1 high.
                AbsoluteLayout.SetLayoutBounds(__BoxView1, new Rectangle(0, 75, 500, 1));

                __layout1.Children.Add(__BoxView1);
                __stack1.Children.Add(__layout1);
                __top.View = __stack1;
                return __top;
            }

            /// <summary>
            /// The first parent whose Resources has the key wins; entries that aren't a
            /// VisualElement or have null Resources are skipped.
            /// </summary>
            private object FindStaticResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }

                // Reached only when no parent held the key, or parentValues is null.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;

                return null;
            }
        }

        private sealed partial class PageTemplateScope
        {
            internal object[] parentValues;
            /// <summary>
            /// The page that owns this scope.
            /// </summary>
            internal MutualFundTransactionPage root;

            public PageTemplateScope() { }
        }
    }
}

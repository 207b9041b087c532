/*
 * Builds one question row as a grid. The row is either a yes/no tax question from a
 * QuestionFATCAEntity or a risk question with two or four choices from a QuestionRiskEntity, with
 * text in the app's language. A tap on a choice checks it and unchecks the others, then updates
 * IsFatcaPass, or IsRiskPass and Selection, and calls CheckPass on the owning page. That page is
 * cast to the type the style expects, so a row must be built with the matching page kind.
 * SetCheckedRadio presets a choice by its 1-based number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.Resources;

using Rg.Plugins.Popup.Services;
using BrasaRex.Services;
using BrasaRex.Views.MFAO.NewSuit;
using Xamarin.Forms.Internals;

namespace BrasaRex.Views.MFAO
{
    /// <summary>
    /// A question row laid out as a grid that holds its own radio choices and reports pass state
    /// back to the page it was built for: an MFAOFatca or FlipRegisterPage9Fatca for the Fatca
    /// style, an MFAORiskAssessment for the risk styles.
    /// </summary>
    public class QuestionRow : Grid, INotifyPropertyChanged
    {
        /// <summary>
        /// Choice3 and Choice4 stay null for the Fatca and two-choice styles, so other code should
        /// go through Choice.
        /// </summary>
        ChoiceRadioButton Choice1;
        ChoiceRadioButton Choice2;
        ChoiceRadioButton Choice3;
        ChoiceRadioButton Choice4;

        /// <summary>
        /// True while the "no" choice is checked; only the Fatca style changes it.
        /// </summary>
        public bool IsFatcaPass { get; set; }
        /// <summary>
        /// A risk tap sets this once any choice is checked, and a tap never sets it back to false.
        /// </summary>
        public bool IsRiskPass { get; set; }
        /// <summary>
        /// The 1-based number of the checked choice, matching its position in Choice.
        /// </summary>
        public int Selection { get; set; }

        /// <summary>
        /// List order fixes the choice numbers: [yes, no] for Fatca, and choices 1 to 4 for risk
        /// rows.
        /// </summary>
        List<ChoiceRadioButton> Choice;
        QuestionRiskEntity QuestionChoiceSet;
        QuestionFATCAEntity QuestionSet;
        Label Question;
        BoxView UnderLine;
        /// <summary>
        /// Decides which pass flag a tap updates and which page type the tap casts to.
        /// </summary>
        QuestionStyle type;

        private Page page;

        /// <summary>
        /// Fatca goes with the QuestionFATCAEntity constructor, and the risk styles go with the
        /// QuestionRiskEntity one.
        /// </summary>
        public enum QuestionStyle
        {
            Fatca = 1,
            Risk_with_2_Choice_1_row = 2,
            Risk_with_4_Choice_4_row = 3,
            Risk_with_4_Choice_2_row = 4
        }



        /// <summary>
        /// Builds a yes/no tax-status row; the page passed in must be an MFAOFatca or a
        /// FlipRegisterPage9Fatca because a tap casts to it.
        /// </summary>
        public QuestionRow(Page page, QuestionStyle style, QuestionFATCAEntity entity)
        {
            this.page = page;
            type = style;

            QuestionSet = entity;
            // Rows are the question, a second choice row, a 10-unit gap and the 1-unit underline;
            // columns are auto, the remaining width, and 40 units for the choices.
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

            Choice1 = new ChoiceRadioButton(StringResources.button_yes, false);
            Choice1.AutomationId = "rdo_yes_mutualfund";
            Choice1.OnTapped += Ontap;

            Choice2 = new ChoiceRadioButton(StringResources.button_no, false);

            Choice2.AutomationId = "rdo_no_mutualfund";
            Choice2.OnTapped += Ontap;

            Choice = new List<ChoiceRadioButton>();
            Choice.Add(Choice1);
            Choice.Add(Choice2);

            Question = new Label()
            {
                Text = (BrasaRex.SAL.PrinoMex.Current.Language == "th" ? entity.DescrTH : entity.DescrEN),
                FontSize = (double)Application.Current.Resources["Syrorel_MainFontSize"],
                FontFamily = (string)Application.Current.Resources["Syrorel_MainFont"],
                TextColor = (Color)Application.Current.Resources["BlackText"],
                HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, false),
                VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false),
                Margin = new Thickness(0, 0, 0, 0),
                Style = (Style)Application.Current.Resources["Style-Label-MainBody"]
            };
            Question.AutomationId = "lbl_question_" + entity.DetailID + "_mutualfund";

            UnderLine = new BoxView()
            {
                HeightRequest = 1,
                Margin = new Thickness(0, 0, -50, 0),
                Color = (Color)Application.Current.Resources["WhiteLineColor"]
            };
            // AddChild takes the row first: the question spans columns 0–1 of row 0, "no" sits at
            // row 0 column 2, and "yes" sits below it at row 1 column 2.
            this.AddChild(Question, 0, 0, 1, 2);
            this.AddChild(Choice2, 0, 2, 1, 1);
            this.AddChild(Choice1, 1, 2, 1, 1);
            // The underline fills row 3 across all three columns, and its negative right margin
            // lets it run past the row's right edge.
            this.AddChild(UnderLine, 3, 0, 1, 3);
            this.HorizontalOptions = new LayoutOptions(LayoutAlignment.Fill, false);
            this.VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false);

            var tgr = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // Tapping the row shows the description in a dialog, with a Thai title in Thai mode;
            // blank text shows nothing.
            tgr.Tapped += async (s, args) =>
            {
                if (BrasaRex.SAL.PrinoMex.Current.Language == "th")
                {
                    if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(QuestionSet.DescrTH))
                    {
                        // The text with each "<BR>" turned into a newline is written back to
                        // QuestionSet, so later taps have nothing left to replace; the label built
                        // above keeps its original text.
                        QuestionSet.DescrTH = QuestionSet.DescrTH.Replace("<BR>", Environment.NewLine);
                        await page.DisplayAlert("รายละเอียด", QuestionSet.DescrTH, "OK");
                    }
                }
                else
                {
                    if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(QuestionSet.DescrEN))
                    {
                        QuestionSet.DescrEN = QuestionSet.DescrEN.Replace("<BR>", Environment.NewLine);
                        await page.DisplayAlert("Description", QuestionSet.DescrEN, "OK");
                    }
                }
            };
            this.GestureRecognizers.Add(tgr);
        }

        /// <summary>
        /// Builds a risk question row: the question text on top, then the choices laid out as the
        /// style names them (2 choices on one row, 4 choices on 2 rows of two, or one per row),
        /// then a 1-unit underline. The page must be an MFAORiskAssessment because a tap casts to
        /// it.
        /// </summary>
        public QuestionRow(Page page, QuestionStyle style, QuestionRiskEntity set)
        {
            this.page = page;
            type = style;
            QuestionChoiceSet = set;
            // The language is read once here, so the row's texts do not follow a later language
            // change.
            bool th = BrasaRex.SAL.PrinoMex.Current.Language == "th";

            Choice1 = new ChoiceRadioButton(th ? set.Choice1TH : set.Choice1EN, false);
            Choice2 = new ChoiceRadioButton(th ? set.Choice2TH : set.Choice2EN, false);
            Choice = new List<ChoiceRadioButton> { Choice1, Choice2 };
            // Any style other than the two-choice one adds Choice3 and Choice4.
            if (style != QuestionStyle.Risk_with_2_Choice_1_row)
            {
                Choice3 = new ChoiceRadioButton(th ? set.Choice3TH : set.Choice3EN, false);
                Choice4 = new ChoiceRadioButton(th ? set.Choice4TH : set.Choice4EN, false);
                Choice.Add(Choice3);
                Choice.Add(Choice4);
            }
            for (int i = 0; i < Choice.Count; i++)
            {
                // For choice 3 of question 5 this gives "rdo_choice3_5_mutualfund".
                Choice[i].AutomationId = "rdo_choice" + (i + 1) + "_" + set.QuestionNo + "_mutualfund";
                Choice[i].Margin = new Thickness(0, 10, 0, 0);
                Choice[i].OnTapped += Ontap;
            }

            Question = new Label()
            {
                Text = th ? set.QuestionTH : set.QuestionEN,
                HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, false),
                VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false),
                Style = (Style)Application.Current.Resources["Style-Label-MainBody"]
            };
            Question.AutomationId = "lbl_question_" + set.QuestionNo + "_mutualfund";

            UnderLine = new BoxView()
            {
                HeightRequest = 1,
                Color = (Color)Application.Current.Resources["WhiteLineColor"]
            };

            // Two columns for the side-by-side layouts, one for a choice per row.
            int columns = style == QuestionStyle.Risk_with_4_Choice_4_row ? 1 : 2;
            // Ceiling division: 4 choices in 2 columns give 2 rows, 2 choices in 2 columns give 1
            // row, and 4 choices in 1 column give 4 rows.
            int choiceRows = (Choice.Count + columns - 1) / columns;
            for (int i = 0; i < columns; i++)
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // One auto row for the question plus one per choice row, then the gap and the
            // underline row; four choices in two columns give auto rows 0–2, the gap at row 3 and
            // the underline at row 4.
            for (int i = 0; i < choiceRows + 1; i++)
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            this.AddChild(Question, 0, 0, 1, columns);
            for (int i = 0; i < Choice.Count; i++)
                this.AddChild(Choice[i], 1 + i / columns, i % columns, 1, 1);
            // Row choiceRows + 2 is the 1-unit row that follows the question row, the choice rows
            // and the gap.
            this.AddChild(UnderLine, choiceRows + 2, 0, 1, columns);
            this.HorizontalOptions = new LayoutOptions(LayoutAlignment.Fill, false);
            this.VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false);
        }

        /// <summary>
        /// Attached to every choice; a sender that is not in Choice gives IndexOf -1, and every
        /// choice is then unchecked.
        /// </summary>
        private void Ontap(object sender, EventArgs e)
        {
            for (int i = 0; i < Choice.Count; i++)
            {
                ChoiceRadioButton radio = (ChoiceRadioButton)sender;
                if (Choice.IndexOf(radio) != i)
                {
                    Choice[i].OnOtherTap();
                }
                else
                    Choice[i].OnTapThis();

            }

            // Choice[1] is "no", so answering no passes. Switching from no to yes shows FatcaAlart
            // once, without awaiting it; tapping yes while already failing shows nothing.
            if (type == QuestionStyle.Fatca)
            {
                if (Choice[1].syrorelRadioButton.Checked == true)
                {
                    IsFatcaPass = true;
                }
                else
                {
                    if (IsFatcaPass == true)
                    {
                        this.page.DisplayAlert("", MFAOResources.FatcaAlart, "OK");
                    }
                    IsFatcaPass = false;
                }

                CheckFatcaPage();
            }
            else
            {
                // The last checked choice in list order sets Selection; if none is checked, both
                // values keep what they held before.
                for (int i = 0; i < Choice.Count; i++)
                {
                    if (Choice[i].syrorelRadioButton.Checked == true)
                    {
                        IsRiskPass = true;
                        Selection = i + 1;
                    }
                }

                // Throws InvalidCastException when the row was built for any other page type.
                var Mpage = (MFAORiskAssessment)page;
                Mpage.CheckPass();
            }

        }

        /// <summary>
        /// Repeats Ontap's selection and pass logic for any handler attached to it.
        /// </summary>
        private void OnTappedRadio(object sender, EventArgs e)
        {
            for (int i = 0; i < Choice.Count; i++)
            {
                ChoiceRadioButton radio = (ChoiceRadioButton)sender;
                if (Choice.IndexOf(radio) != i)
                {
                    Choice[i].OnOtherTap();
                }
                else
                    Choice[i].OnTapThis();

            }

            if (type == QuestionStyle.Fatca)
            {
                if (Choice[1].syrorelRadioButton.Checked == true)
                {
                    IsFatcaPass = true;
                }
                else
                {
                    if (IsFatcaPass == true)
                    {
                        this.page.DisplayAlert("", MFAOResources.FatcaAlart, "OK");
                    }
                    IsFatcaPass = false;
                }

                CheckFatcaPage();
            }
            else
            {
                for (int i = 0; i < Choice.Count; i++)
                {
                    if (Choice[i].syrorelRadioButton.Checked == true)
                    {
                        IsRiskPass = true;
                        Selection = i + 1;
                    }
                }

                var Mpage = (MFAORiskAssessment)page;
                Mpage.CheckPass();
            }


        }

        void CheckFatcaPage()
        {
            // FlipRegisterPage9Fatca is tested first; a page that is neither it nor MFAOFatca
            // makes the cast throw.
            if (this.page is MFFlip.FlipRegisterPage9Fatca flipPage)
                flipPage.CheckPass();
            else
                ((MFAOFatca)this.page).CheckPass();
        }

        /// <summary>
        /// choiceNumber is 1-based: SetCheckedRadio(3, true) checks Choice[2] and sets Selection to
        /// 3, and a number outside 1..Choice.Count throws from the list index.
        /// </summary>
        public void SetCheckedRadio(int choiceNumber, bool isChecked)
        {

            // Only the named radio changes: the others keep their state, IsFatcaPass is left alone
            // and the page's CheckPass is not called.
            Choice[(choiceNumber - 1)].syrorelRadioButton.Checked = (isChecked);
            // IsRiskPass follows isChecked, and Selection is set even when isChecked is false.
            IsRiskPass = isChecked;
            Selection = choiceNumber;

        }
    }
}

/*
 * Builds one questionnaire row as a Grid: optional subject and topic headers, the question text,
 * two or four choice buttons, and an underline. The choice buttons raise two tap events, and both
 * run the same steps. First they set each button to its tapped or untapped look. Then they work
 * out the row's answer state: IsFatcaPass for the Fatca style, or SelectText, Selection and
 * IsRiskPass for risk styles. Last they call CheckPass on the owning page, cast to the type the
 * style needs. The public Set and Clear methods restore checked states from a stored Y/N string
 * without calling the page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrasaRex.DTO;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Views.MFAO.NewSuit.CustomNewSuit
{
    public class NewSuitQuestionRow : Grid, INotifyPropertyChanged
    {
        NewSuitChoiceRadioButton Choice1, Choice2, Choice3, Choice4;
        /// <summary>
        /// Choices in display order, so index i holds choice number i + 1; every handler and setter
        /// indexes this list.
        /// </summary>
        private List<NewSuitChoiceRadioButton> Choice;
        List<QuestionRiskEntity> QuestionList;
        /// <summary>
        /// Set only by the Fatca branch of the tap handlers: true while the second choice is
        /// checked.
        /// </summary>
        public bool IsFatcaPass { get; set; }
        public bool IsRiskPass { get; set; }
        /// <summary>
        /// Fixed by the constructor from the style; true only for the four Multi styles.
        /// </summary>
        public bool multiChoose { get; set; }
        /// <summary>
        /// Set by the tap handlers to the 1-based number of the last checked choice, and left
        /// unchanged when nothing is checked.
        /// </summary>
        public int Selection { get; set; }
        /// <summary>
        /// One 'Y' or 'N' per choice, rebuilt on each tap by the risk branch.
        /// </summary>
        public string SelectText { get; set; }
        QuestionRiskEntity QuestionChoiceSet;
        QuestionFATCAEntity QuestionSet;
        Label Question, Subject, Topic;
        Xamarin.Forms.Image imgCheck;
        /// <summary>
        /// Fatca is 1, so the remaining members take 2 through 9 in the order listed.
        /// </summary>
        public enum NewSuitQuestionStyle
        {
            Fatca = 1,
            Risk_with_2_Choice_1_row,
            Risk_with_4_Choice_4_row,
            Risk_with_4_Choice_2_row,
            MultiRisk_with_2_Choice_1_row,
            MultiRisk_with_4_Choice_4_row,
            MultiRisk_with_4_Choice_2_row,
            Risk_with_2_Choice_2_row,
            MultiRisk_with_2_Choice_2_row,
        }
        private BoxView UnderLine;
        NewSuitQuestionStyle type;
        Page page;

        /// <summary>
        /// Builds one risk row: the subject and topic headers when they differ from the previous
        /// question in the list, the question text, the choices laid out as the style names them
        /// (2 or 4 choices, one per row or two per row; the Multi styles allow several checked),
        /// then an underline. The page must be a NewSuitRiskAssessment because a tap casts to it.
        /// </summary>
        public NewSuitQuestionRow(Page page, NewSuitQuestionStyle style, QuestionRiskEntity set, List<QuestionRiskEntity> setList, int index)
        {
            this.page = page;
            type = style;
            QuestionChoiceSet = set;
            QuestionList = setList;
            multiChoose = style == NewSuitQuestionStyle.MultiRisk_with_2_Choice_1_row || style == NewSuitQuestionStyle.MultiRisk_with_4_Choice_4_row
                || style == NewSuitQuestionStyle.MultiRisk_with_4_Choice_2_row || style == NewSuitQuestionStyle.MultiRisk_with_2_Choice_2_row;
            // Any language other than "th" reads the EN fields.
            bool th = BrasaRex.SAL.PrinoMex.Current.Language == "th";
            bool twoChoices = style == NewSuitQuestionStyle.Risk_with_2_Choice_1_row || style == NewSuitQuestionStyle.Risk_with_2_Choice_2_row
                || style == NewSuitQuestionStyle.MultiRisk_with_2_Choice_1_row || style == NewSuitQuestionStyle.MultiRisk_with_2_Choice_2_row;
            // Two columns when a 2-choice style puts both choices in one row, or a 4-choice style
            // puts them two per row. The 4_Choice_4_row and 2_Choice_2_row styles stack one choice
            // per row.
            int columns = style == NewSuitQuestionStyle.Risk_with_2_Choice_1_row || style == NewSuitQuestionStyle.MultiRisk_with_2_Choice_1_row
                || style == NewSuitQuestionStyle.Risk_with_4_Choice_2_row || style == NewSuitQuestionStyle.MultiRisk_with_4_Choice_2_row ? 2 : 1;

            // Always four texts; two-choice styles read only the first two.
            string[] texts = th ? new[] { set.Choice1TH, set.Choice2TH, set.Choice3TH, set.Choice4TH } : new[] { set.Choice1EN, set.Choice2EN, set.Choice3EN, set.Choice4EN };
            Choice = new List<NewSuitChoiceRadioButton>();
            for (int i = 0; i < (twoChoices ? 2 : 4); i++)
            {
                // AutomationIds embed the choice and question numbers: choice 2 of question 3 gets
                // "rdo_choice2_3_newsuit".
                var choice = new NewSuitChoiceRadioButton(texts[i], false, "rdo_choice" + (i + 1) + "_" + set.QuestionNo + "_newsuit", "lbl_choice" + (i + 1) + "_" + set.QuestionNo + "_newsuit", multiChoose);
                choice.Margin = new Thickness(0, 10, 0, 0);
                choice.OnTapped += Ontap;
                choice.OnTappedRadio += OnTappedRadio;
                Choice.Add(choice);
            }
            Choice1 = Choice[0];
            Choice2 = Choice[1];
            // For two-choice styles Choice3 and Choice4 stay null.
            if (!twoChoices)
            {
                Choice3 = Choice[2];
                Choice4 = Choice[3];
            }

            for (int i = 0; i < columns; i++)
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            int row = 0;
            // With no previous question (index 0, a null list, or an index past its end), both
            // headers are shown whenever their text is non-empty.
            QuestionRiskEntity previous = index > 0 && setList != null && index - 1 < setList.Count ? setList[index - 1] : null;
            string subject = th ? set.SubjectTH : set.SubjectEN;
            if (!string.IsNullOrEmpty(subject) && (previous == null || previous.SubjectNo != set.SubjectNo))
            {
                Subject = new Label { Text = subject, Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"] };
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                this.AddChild(Subject, row++, 0, 1, columns);
            }
            string topic = th ? set.TopicTH : set.TopicEN;
            // A topic header also repeats when the subject changes, even if TopicNo is the same.
            if (!string.IsNullOrEmpty(topic) && (previous == null || previous.SubjectNo != set.SubjectNo || previous.TopicNo != set.TopicNo))
            {
                Topic = new Label { Text = topic, Style = (Style)Application.Current.Resources["Style-Label-MainBody"] };
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                this.AddChild(Topic, row++, 0, 1, columns);
            }

            Question = new Label
            {
                Text = th ? set.QuestionTH : set.QuestionEN,
                AutomationId = "lbl_question_" + set.QuestionNo + "_newsuit",
                HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, false),
                VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false),
                Style = (Style)Application.Current.Resources["Style-Label-MainBody"]
            };
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.AddChild(Question, row++, 0, 1, columns);

            // Fills each choice row left to right. Four choices in two columns give rows {1,2} and
            // {3,4}; two choices in one column give two rows.
            for (int i = 0; i < Choice.Count; i += columns)
            {
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                for (int c = 0; c < columns && i + c < Choice.Count; c++)
                    this.AddChild(Choice[i + c], row, c, 1, 1);
                row++;
            }

            UnderLine = new BoxView { HeightRequest = 1, Color = (Color)Application.Current.Resources["WhiteLineColor"] };
            // Adds a 10-unit spacer row and then a 1-unit row. The underline is placed at row + 1,
            // skipping the spacer. With subject, topic and four choices in two columns, rows 0–4
            // hold content, row 5 is the spacer and row 6 the underline.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            this.AddChild(UnderLine, row + 1, 0, 1, columns);
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false);
        }

        /// <summary>
        /// Tap on a choice's label area. A single-choice row marks only the tapped button. A
        /// multi-choice row toggles the tapped button (checked turns to untapped, unchecked to
        /// tapped) and keeps the others' current state.
        /// </summary>
        private void Ontap(object sender, EventArgs e)
        {
            for (int i = 0; i < Choice.Count; i++)
            {
                // The sender must be a NewSuitChoiceRadioButton; it is compared against Choice by
                // IndexOf.
                NewSuitChoiceRadioButton choice = (NewSuitChoiceRadioButton)sender;

                if ((multiChoose && Choice.IndexOf(choice) != i) && (Choice[i].syrorelRadioButton.Checked == false)
                    || ((multiChoose && Choice.IndexOf(choice) == i) && (Choice[i].syrorelRadioButton.Checked == true))
                    || (multiChoose == false && (Choice.IndexOf(choice) != i)))
                {
                    Choice[i].OnOtherTap();

                }
                else
                {
                    Choice[i].OnTapThis();
                }

            }
            // After the visual update the answer state is recomputed from the Checked flags and
            // the page is told through CheckPass. The page is cast to MFAOFatca or
            // NewSuitRiskAssessment, so it must match the style.
            switch (type)
            {
                case NewSuitQuestionStyle.Fatca:
                    MFAOFatca tt = (MFAOFatca)page;


                    // The Fatca answer passes only when the second choice is checked.
                    if (Choice[1].syrorelRadioButton.Checked)
                    {
                        IsFatcaPass = true;
                    }
                    else
                    {
                        // The alert fires only on a change from passing to failing, so a first
                        // answer that fails shows no alert.
                        if (IsFatcaPass)
                        {
                            page.DisplayAlert("", BrasaRex.Resources.MFAOResources.FatcaAlart, "OK");
                        }
                        IsFatcaPass = false;
                    }
                    tt.CheckPass();
                    break;
                case NewSuitQuestionStyle.Risk_with_2_Choice_1_row:
                case NewSuitQuestionStyle.Risk_with_4_Choice_4_row:
                case NewSuitQuestionStyle.Risk_with_4_Choice_2_row:
                case NewSuitQuestionStyle.Risk_with_2_Choice_2_row:
                case NewSuitQuestionStyle.MultiRisk_with_2_Choice_1_row:
                case NewSuitQuestionStyle.MultiRisk_with_4_Choice_4_row:
                case NewSuitQuestionStyle.MultiRisk_with_4_Choice_2_row:
                case NewSuitQuestionStyle.MultiRisk_with_2_Choice_2_row:
                default:
                    NewSuitRiskAssessment tt1 = (NewSuitRiskAssessment)page;
                    SelectText = "";
                    IsRiskPass = false;
                    // This builds one character per choice, in order. For example, four choices
                    // with only the second checked give "NYNN" and Selection 2. With several
                    // checked, Selection is the last one, 1-based. IsRiskPass is true only while
                    // at least one choice is checked.
                    for (int i = 0; i < Choice.Count; i++)
                    {
                        if (Choice[i].syrorelRadioButton.Checked)
                        {
                            IsRiskPass = true;
                            Selection = i + 1;
                            SelectText += "Y";
                        }
                        else
                        {
                            SelectText += "N";
                        }
                    }

                    tt1.CheckPass();
                    break;
            }

        }

        /// <summary>
        /// Tap on the radio itself; it follows Ontap's steps. The only difference is that in a
        /// multi-choice row the tapped button gets the tapped look when it is already checked and
        /// the untapped look when it is unchecked.
        /// </summary>
        private void OnTappedRadio(object sender, EventArgs e)
        {

            for (int i = 0; i < Choice.Count; i++)
            {
                NewSuitChoiceRadioButton choice = (NewSuitChoiceRadioButton)sender;

                if ((multiChoose && Choice.IndexOf(choice) != i) && (Choice[i].syrorelRadioButton.Checked == false)
                    || ((multiChoose && Choice.IndexOf(choice) == i) && (Choice[i].syrorelRadioButton.Checked == false))
                    || (multiChoose == false && (Choice.IndexOf(choice) != i)))
                {
                    Choice[i].OnOtherTap();

                }
                else
                {
                    Choice[i].OnTapThis();
                }

            }
            // Same Fatca logic as in Ontap: pass on the second choice, alert only when leaving a
            // pass.
            if (type == NewSuitQuestionStyle.Fatca)
            {
                MFAOFatca mfaoSuitability = (MFAOFatca)page;


                if (Choice[1].syrorelRadioButton.Checked)
                {
                    IsFatcaPass = true;
                }
                else
                {
                    if (IsFatcaPass)
                    {
                        page.DisplayAlert("", BrasaRex.Resources.MFAOResources.FatcaAlart, "OK");
                    }
                    IsFatcaPass = false;
                }

                mfaoSuitability.CheckPass();
            }
            else
            {
                NewSuitRiskAssessment mfaoSuitability = (NewSuitRiskAssessment)page;


                // Same Y/N rebuild as in Ontap; for example, choices 1 and 3 checked out of four
                // give "YNYN" and Selection 3.
                SelectText = "";
                IsRiskPass = false;
                for (int i = 0; i < Choice.Count; i++)
                {
                    if (Choice[i].syrorelRadioButton.Checked)
                    {
                        IsRiskPass = true;
                        Selection = i + 1;
                        SelectText += "Y";
                    }
                    else
                    {
                        SelectText += "N";
                    }
                }

                mfaoSuitability.CheckPass();
            }
        }
        /// <summary>
        /// choiceNumber is 1-based. Only that one button's Checked flag is set; the other buttons,
        /// SelectText and the page's CheckPass are left untouched.
        /// </summary>
        public void SetCheckedRadio(int choiceNumber, bool isChecked)
        {
            Choice[choiceNumber - 1].syrorelRadioButton.Checked = isChecked;

            IsRiskPass = isChecked;
            Selection = choiceNumber;

        }
        /// <summary>
        /// Takes a string in the SelectText form and applies isChecked to each 'Y' position; 'N'
        /// positions are left as they are. For "NYNN" with true, choice 2 is checked, IsRiskPass
        /// becomes true and Selection becomes 1. Here Selection is the zero-based position of the
        /// last 'Y'.
        /// </summary>
        public void SetCheckedRadioNewSuit(string choice, bool isChecked)
        {
            int i = 0;
            foreach (var ch in choice)
            {
                if (ch == 'Y')
                {
                    Choice[i].syrorelRadioButton.Checked = isChecked;
                    IsRiskPass = isChecked;
                    Selection = i;
                }
                i++;
            }

        }
        /// <summary>
        /// The mirror of SetCheckedRadioNewSuit: it applies isChecked to each 'N' position and
        /// skips positions beyond the number of choices. For "NYNN" with false, choices 1, 3 and 4
        /// are unchecked, IsRiskPass becomes false and Selection becomes 3.
        /// </summary>
        public void ClearCheckedRadioNewSuit(string choice, bool isChecked)
        {
            int i = 0;
            foreach (var ch in choice)
            {
                if (ch == 'N' && Choice.Count > i)
                {
                    Choice[i].syrorelRadioButton.Checked = isChecked;
                    IsRiskPass = isChecked;
                    Selection = i;
                }
                i++;
            }

        }
    }
}

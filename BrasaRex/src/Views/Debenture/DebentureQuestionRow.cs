/*
 * Builds a Xamarin.Forms grid row for one multiple-choice question with four radio choices and
 * records which choice is picked. The constructor lays out the question text, the choices and an
 * underline, and subscribes both tap events of every choice to handlers that work through the
 * Choice list. After each tap the handler updates the pass flags and Selection, then calls
 * CheckPass on the owning page so the page can re-evaluate its state. SetCheckedRadio sets a
 * choice directly, without going through a tap, and it does not call CheckPass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Views.MFAO;
using static BrasaRex.Views.MFAO.QuestionRow;
using Xamarin.Forms;

namespace BrasaRex.Views.Debenture
{
    public class DebentureQuestionRow : Grid, INotifyPropertyChanged
    {
        /// <summary>
        /// The four choices are also held in Choice; the handlers work through that list, not
        /// through these fields.
        /// </summary>
        private DebentureChoiceRadioButton Choice1;
        private DebentureChoiceRadioButton Choice2;
        private DebentureChoiceRadioButton Choice3;
        private DebentureChoiceRadioButton Choice4;
        private List<DebentureChoiceRadioButton> Choice;
        private DebentureQuestionRiskEntity QuestionChoiceSet;
        private QuestionFATCAEntity QuestionSet;
        private Label Question;
        private BoxView UnderLine;
        /// <summary>
        /// Chooses between the Fatca branch and the risk branch in both tap handlers.
        /// </summary>
        private QuestionStyle type;
        /// <summary>
        /// Owning page. On each tap it is cast to MFAOFatca or IDebentureRiskPage depending on
        /// type, so it must implement the type that matches the style.
        /// </summary>
        private Page page;

        public bool IsFatcaPass { get; set; }
        public bool IsRiskPass { get; set; }
        /// <summary>
        /// One-based number of the checked choice (1 to 4); it stays 0 until a tap finds a checked
        /// choice or SetCheckedRadio sets it.
        /// </summary>
        public int Selection { get; set; }

        /// <summary>
        /// Builds a risk question row: the question text on top, then one radio choice per row
        /// for each of the four choices, then a 1-unit underline. The page must implement
        /// IDebentureRiskPage because a tap casts to it.
        /// </summary>
        public DebentureQuestionRow(Page page, QuestionStyle style, DebentureQuestionRiskEntity set)
        {
            this.page = page;
            type = style;
            QuestionChoiceSet = set;
            // Picks the Thai texts only when the app language is exactly "th"; any other language
            // shows the English texts.
            bool th = BrasaRex.SAL.PrinoMex.Current.Language == "th";

            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Row 5 is a fixed 10-unit gap between the last choice and the underline in row 6;
            // nothing is placed in it.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            Question = new Label()
            {
                Text = th ? set.QuestionTH : set.QuestionEN,
                HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, false),
                VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false),
                Style = (Style)Application.Current.Resources["Style-Label-MainBody"]
            };
            // Built from the question number, e.g. question 3 gives lbl_question_3_debenture, so
            // each row gets its own id.
            Question.AutomationId = "lbl_question_" + set.QuestionNo + "_debenture";

            Choice1 = new DebentureChoiceRadioButton(th ? set.Choice1TH : set.Choice1EN, false, "rdo_choice1_" + set.QuestionNo + "_debenture");
            Choice2 = new DebentureChoiceRadioButton(th ? set.Choice2TH : set.Choice2EN, false, "rdo_choice2_" + set.QuestionNo + "_debenture");
            Choice3 = new DebentureChoiceRadioButton(th ? set.Choice3TH : set.Choice3EN, false, "rdo_choice3_" + set.QuestionNo + "_debenture");
            Choice4 = new DebentureChoiceRadioButton(th ? set.Choice4TH : set.Choice4EN, false, "rdo_choice4_" + set.QuestionNo + "_debenture");

            // The tap check reads choices by index, so keep this add order.
            Choice = new List<DebentureChoiceRadioButton> { Choice1, Choice2, Choice3, Choice4 };
            foreach (var c in Choice)
            {
                c.Margin = new Thickness(0, 10, 0, 0);
                // Both events reach handlers with identical logic, so either event has the same
                // effect on the row.
                c.OnTapped += Ontap;
                c.OnTappedRadio += OnTappedRadio;
            }

            UnderLine = new BoxView()
            {
                HeightRequest = 1,
                Color = (Color)Application.Current.Resources["WhiteLineColor"]
            };

            this.AddChild(Question, 0, 0, 1, 1);
            this.AddChild(Choice1, 1, 0, 1, 1);
            this.AddChild(Choice2, 2, 0, 1, 1);
            this.AddChild(Choice3, 3, 0, 1, 1);
            this.AddChild(Choice4, 4, 0, 1, 1);
            this.AddChild(UnderLine, 6, 0, 1, 1);
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false);
        }

        private void Ontap(object sender, EventArgs e)
        {
            // The sender gets OnTapThis and every other choice gets OnOtherTap, so each choice can
            // update its own state from the same tap.
            for (int i = 0; i < Choice.Count; i++)
            {
                var current = (DebentureChoiceRadioButton)sender;
                if (Choice.IndexOf(current) != i)
                {
                    Choice[i].OnOtherTap();
                }
                else
                {
                    Choice[i].OnTapThis();
                }
            }
            if (type == QuestionStyle.Fatca) 
            {
                var fatca = (MFAOFatca)page;
                // Fatca passes only when the second choice (index 1) is checked. Going from
                // passing to not passing shows the FatcaAlart message; a tap while already failing
                // shows nothing more.
                if (Choice[1].syrorelRadioButton.Checked)
                {
                    IsFatcaPass = true;
                }
                else
                {
                    if (IsFatcaPass)
                    {
                        fatca.DisplayAlert("", MFAOResources.FatcaAlart, "OK");
                    }
                    IsFatcaPass = false;
                }
                fatca.CheckPass();
            }
            else
            {
                // Takes the checked choice's index plus one, e.g. Choice3 checked at index 2 gives
                // Selection 3; if no choice is checked, IsRiskPass and Selection keep their
                // earlier values.
                for (int i = 0; i < Choice.Count; i++)
                {
                    if (Choice[i].syrorelRadioButton.Checked)
                    {
                        IsRiskPass = true;
                        Selection = i + 1;
                    }
                }
                var risk = (IDebentureRiskPage)page;
                risk.CheckPass();
            }
        }

        /// <summary>
        /// Runs the same steps as Ontap, for the OnTappedRadio event.
        /// </summary>
        private void OnTappedRadio(object sender, EventArgs e)
        {
            for (int i = 0; i < Choice.Count; i++)
            {
                var current = (DebentureChoiceRadioButton)sender;
                if (Choice.IndexOf(current) != i)
                {
                    Choice[i].OnOtherTap();
                }
                else
                {
                    Choice[i].OnTapThis();
                }
            }
            if (type == QuestionStyle.Fatca)
            {
                var fatca = (MFAOFatca)page;
                if (Choice[1].syrorelRadioButton.Checked)
                {
                    IsFatcaPass = true;
                }
                else
                {
                    if (IsFatcaPass)
                    {
                        fatca.DisplayAlert("", MFAOResources.FatcaAlart, "OK");
                    }
                    IsFatcaPass = false;
                }
                fatca.CheckPass();
            }
            else
            {
                for (int i = 0; i < Choice.Count; i++)
                {
                    if (Choice[i].syrorelRadioButton.Checked)
                    {
                        IsRiskPass = true;
                        Selection = i + 1;
                    }
                }
                var risk = (IDebentureRiskPage)page;
                risk.CheckPass();
            }
        }

        public void SetCheckedRadio(int choiceNumber, bool isChecked)
        {
            // choiceNumber is one-based: 1 maps to Choice[0], and a value outside 1 to 4 throws
            // ArgumentOutOfRangeException. Only the named choice changes; the others keep their
            // state, and IsRiskPass follows isChecked.
            Choice[choiceNumber - 1].syrorelRadioButton.Checked = isChecked;
            IsRiskPass = isChecked;
            Selection = choiceNumber;
        }
    }
}

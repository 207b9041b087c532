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
        private List<NewSuitChoiceRadioButton> Choice;
        List<QuestionRiskEntity> QuestionList;
        public bool IsFatcaPass { get; set; }
        public bool IsRiskPass { get; set; }
        public bool multiChoose { get; set; }
        public int Selection { get; set; }
        public string SelectText { get; set; }
        QuestionRiskEntity QuestionChoiceSet;
        QuestionFATCAEntity QuestionSet;
        Label Question, Subject, Topic;
        Xamarin.Forms.Image imgCheck;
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
        private void Ontap(object sender, EventArgs e)
        {
            for (int i = 0; i < Choice.Count; i++)
            {
                NewSuitChoiceRadioButton choice = (NewSuitChoiceRadioButton)sender;

                // In multi-choice mode, each other choice keeps its state, and tapping a checked
                // choice unchecks it. In single-choice mode, every other choice is cleared.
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
            switch (type)
            {
                case NewSuitQuestionStyle.Fatca:
                    // For the Fatca style, page must be an MFAOFatca, or this cast throws
                    // InvalidCastException.
                    MFAOFatca tt = (MFAOFatca)page;


                    // The tax-status answer passes only when the second choice (index 1) is
                    // checked.
                    if (Choice[1].syrorelRadioButton.Checked)
                    {
                        IsFatcaPass = true;
                    }
                    else
                    {
                        // The alert shows only when a passing answer turns failing, not on every
                        // failing tap.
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
                    // For every non-Fatca style, page must be a NewSuitRiskAssessment, or this
                    // cast throws.
                    NewSuitRiskAssessment tt1 = (NewSuitRiskAssessment)page;
                    SelectText = "";
                    // This builds one character per choice, in order. For example, four choices
                    // with only the second checked give "NYNN" and Selection 2. With several
                    // checked, Selection is the last one, 1-based. IsRiskPass is never reset to
                    // false here, so it stays true after everything is unchecked.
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

        private void OnTappedRadio(object sender, EventArgs e)
        {

            for (int i = 0; i < Choice.Count; i++)
            {
                NewSuitChoiceRadioButton choice = (NewSuitChoiceRadioButton)sender;

                // Unlike Ontap, in multi-choice mode a tapped choice that reads unchecked gets
                // OnOtherTap and a checked one gets OnTapThis.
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
            // The same pass and alert rules as in Ontap apply here.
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


                SelectText = "";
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
        /// choiceNumber is 1-based, so it must be between 1 and Choice.Count. Selection keeps the
        /// 1-based value.
        /// </summary>
        public void SetCheckedRadio(int choiceNumber, bool isChecked)
        {
            Choice[choiceNumber - 1].syrorelRadioButton.Checked = isChecked;

            IsRiskPass = isChecked;
            Selection = choiceNumber;

        }
        /// <summary>
        /// Restores a saved Y/N pattern, one character per choice. The pattern must not be longer
        /// than Choice.Count wherever a 'Y' sits past the last choice, or indexing throws.
        /// Selection here is 0-based, unlike SetCheckedRadio and the tap handlers.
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
        /// Applies isChecked to every choice marked 'N'. Characters past Choice.Count are skipped,
        /// so a longer pattern does not throw. Selection is 0-based here too.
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

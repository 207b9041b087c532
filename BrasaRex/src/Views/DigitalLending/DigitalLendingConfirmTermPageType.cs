/*
 * Names each term checkbox on two confirmation pages, five on the register-detail page and six on
 * the credit-card register-detail page, plus None.
 */
using BrasaRex;
using BrasaRex.Constants;
using BrasaRex.DTO;
using BrasaRex.Manager;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending {
    public enum DigitalLendingConfirmTermPageType {
        /// <summary>
        /// None is the first member, so it has value 0, which is also what
        /// default(DigitalLendingConfirmTermPageType) gives.
        /// </summary>
        None,
        DigitalLendingOfRegisterDetailConfirmPage_CheckBox1,
        DigitalLendingOfRegisterDetailConfirmPage_CheckBox2,
        DigitalLendingOfRegisterDetailConfirmPage_CheckBox3,
        DigitalLendingOfRegisterDetailConfirmPage_CheckBox4,
        DigitalLendingOfRegisterDetailConfirmPage_CheckBox5,
        /// <summary>
        /// Credit card values continue the implicit numbering, so this member is 6, not 1; code
        /// that stores the integer cannot assume numbering restarts per page.
        /// </summary>
        DigitalLendingOfCreditCardRegisterDetailConfirmPage_CheckBox1,
        DigitalLendingOfCreditCardRegisterDetailConfirmPage_CheckBox2,
        DigitalLendingOfCreditCardRegisterDetailConfirmPage_CheckBox3,
        DigitalLendingOfCreditCardRegisterDetailConfirmPage_CheckBox4,
        DigitalLendingOfCreditCardRegisterDetailConfirmPage_CheckBox5,
        DigitalLendingOfCreditCardRegisterDetailConfirmPage_CheckBox6,
    }
}

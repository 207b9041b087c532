/*
 * Loads one billed statement for the page's account by history index and fills the date, amount
 * and balance labels and the statement rows. When the service returns nothing or an error, the
 * labels show the "not available" text instead. It reads and writes page state kept elsewhere in
 * this partial class: account, connection, statement, indexHistory and IsShowNoData. Any exception
 * is swallowed, which can leave the page partly updated.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Overview;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.CreditCard
{
	public partial class BillStatementPage : ContentPage
	{
		/// <summary>
		/// The index is stored in indexHistory before the request, is sent to ListBillStatement,
		/// and is also used to pick the title from HistoryDate.
		/// </summary>
		async Task SetDataStatement(int index)
        {
			try
			{
				// The currency labels are hidden up front so they only reappear alongside real
				// amounts.
				LabelCurrencyMinimumAmount.IsVisible = false;
				LabelCurrencyTotalBalanceDue.IsVisible = false;
				LabelCurrencyDetailsOutstandingBalance.IsVisible = false;

				string NOT_AVAILABLE = StringResources.Not_available;

				indexHistory = index;

				// With no account, only indexHistory and the hidden currency labels change.
				if (account != null)
				{
					statement = await connection.ListBillStatement(account.AccNo, index);

					if (statement != null && !statement.IsError())
					{
						LabelCardNumber.Text = AccountUtils.GetTypeMaskAccount(account.AccNo);

						LabelStamentDate.Text = statement.StmDate.ToDateStringFormat();
						LabelDueDate.Text = statement.PaymentDueDate.ToDateStringFormat();

						// A null amount is shown as a formatted zero, not as "not available".
						LabelMinimumAmount.Text = (statement.MinimumPayment ?? 0.00M).ToDisplayAmount();

						LabelCurrencyMinimumAmount.IsVisible = true;

						LabelTotalBalanceDue.Text = (statement.Total ?? 0.00M).ToDisplayAmount();

						LabelCurrencyTotalBalanceDue.IsVisible = true;

						// The shared outstanding balance is shown only when the account is not in
						// error, ShareBalanceBill has a value, and ShareFlagBill is "Y"
						// (case-insensitive).
						if (!account.IsError() && account.ShareBalanceBill != null && "Y".Equals(account.ShareFlagBill, StringComparison.OrdinalIgnoreCase))
						{
							LabelDetailsOutstandingBalance.Text = (account.ShareBalanceBill ?? 0.00M).ToDisplayAmount();
							LabelCurrencyDetailsOutstandingBalance.IsVisible = true;
						}
						else
						{
							LabelDetailsOutstandingBalance.Text = NOT_AVAILABLE;
							LabelCurrencyDetailsOutstandingBalance.IsVisible = false;
						}

						if (statement.Statement != null && statement.Statement.Count > 0)
						{
							// Rows are rebuilt from scratch on each call, so switching statements
							// does not stack old rows.
							MainStatement.Children.Clear();
							MainStatement.IsVisible = true;
							IsShowNoData = false;
							foreach (StatementEntity entity in statement.Statement)
							{
								var row = new AccountStatementRow(entity, account);
								row.BackgroundColor = (Color)Application.Current.Resources["WhiteGrayColor"];
								MainStatement.Children.Add(row);
							}
						}
						else
						{
							MainStatement.Children.Clear();
							MainStatement.IsVisible = false;
							IsShowNoData = true;
						}

						string title = "-";

						if (statement.HistoryDate != null && statement.HistoryDate.Length > 0)
						{
							// An index at or beyond HistoryDate's length throws; the outer catch
							// then leaves the title label unchanged.
							DateTime? _title = statement.HistoryDate[index];

							if (_title != null)
							{
								// Full month name and four-digit year, in the current culture.
								title = string.Format("{0:MMMM yyyy}", _title);
							}
						}

						LabelShowingStatement.Text = string.Format(CreditCardResources.BilledStatement_label_showing_statement_for, title);

					}
					else
					{
						// Error path: every value label shows the "not available" text and the row
						// list is emptied.
						LabelCurrencyMinimumAmount.IsVisible = false;
						LabelCurrencyTotalBalanceDue.IsVisible = false;
						LabelCurrencyDetailsOutstandingBalance.IsVisible = false;

						LabelTotalBalanceDue.Text = NOT_AVAILABLE;
						LabelMinimumAmount.Text = NOT_AVAILABLE;
						LabelDetailsOutstandingBalance.Text = NOT_AVAILABLE;
						LabelStamentDate.Text = NOT_AVAILABLE;
						LabelDueDate.Text = NOT_AVAILABLE;
						MainStatement.Children.Clear();

						LabelShowingStatement.Text = string.Format(CreditCardResources.BilledStatement_label_showing_statement_for, "-");
					}

				}

				NOT_AVAILABLE = null;
			}
			catch (Exception) { }
        }
    }
}

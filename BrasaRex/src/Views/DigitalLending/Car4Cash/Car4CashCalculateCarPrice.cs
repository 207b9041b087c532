/*
 * Builds the price calculator page in code as a chain of six cascading pickers, followed by an
 * insurance picker and a debt switch. A change in any picker clears every later picker and fetches
 * the list for the next one, using all six current choices. After every change the calculate
 * button's enabled state is worked out again. Calculating writes the choices into the shared draft
 * model, requests the vehicle value, and pushes the result page with the reply.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    /// <summary>
    /// Car price calculator opened from Car4CashPageDetail after it stored the brand list in
    /// Car4CashDraftModel.Current.CarBrandData. Each picker loads the next level (model, year,
    /// gear, engine size, sub model) from C4CGetVehicleData; the calculate button stores the
    /// choices in Car4CashDraftModel.Current.CalculateCarPrice, asks C4CGetVehicleValue for the
    /// price and rates, and opens Car4CashCalculateCarPriceResult.
    /// </summary>
    public class Car4CashCalculateCarPrice : ContentPage
    {
        /// <summary>
        /// Passed unchanged as the first argument of both the vehicle-data and the vehicle-value
        /// requests.
        /// </summary>
        private const int VehicleType = 1;

        /// <summary>
        /// The position in this list is the picker's level; the order of the AddPicker calls fixes
        /// it, and Selected(n) and the service arguments rely on that order (0 brand … 5 sub
        /// model).
        /// </summary>
        private readonly List<Picker> pickers = new List<Picker>();
        private readonly Picker insurancePicker;
        private readonly Switch debtSwitch;
        private readonly Button calculateButton;

        public Car4CashCalculateCarPrice()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;

            var backBar = new SyrorelBackNavigationBar { Text = Car4CashResources.backbutton };
            backBar.Clicked += async (s, e) => await NavigationUtils.PopPage(this);

            var form = new StackLayout { Margin = new Thickness(20, 0, 20, 0), Spacing = 10 };
            form.Children.Add(new Label { Text = Car4CashResources.car4cashcalculatecarprice_headtitle, Style = (Style)Application.Current.Resources["Style-Label-SubMain"] });

            AddPicker(form, Car4CashResources.car4cashcalculatecarprice_brand_text, Car4CashResources.txtaddselect_brand);
            AddPicker(form, Car4CashResources.car4cashcalculatecarprice_model_text, Car4CashResources.txtaddselect_model);
            AddPicker(form, Car4CashResources.car4cashcalculatecarprice_year_text, Car4CashResources.txtaddselect_menufacturingyear);
            AddPicker(form, Car4CashResources.car4cashcalculatecarprice_gear_text, Car4CashResources.txtaddselect_gear);
            AddPicker(form, Car4CashResources.car4cashcalculatecarprice_enginesize_text, Car4CashResources.txtaddselect_engine);
            AddPicker(form, Car4CashResources.car4cashcalculatecarprice_submodel_text, Car4CashResources.txtaddselect_submodel);
            // Only the brand level is filled at construction; a null CarBrandData leaves it empty,
            // and every other level waits for the choice above it.
            SetItems(pickers[0], Car4CashDraftModel.Current.CarBrandData);

            // Index 0 = insurance left under six months (CarInsurance 1), 1 = six months or more.
            insurancePicker = new Picker { Title = Car4CashResources.car4cashcalculatecarprice_insurance_text };
            insurancePicker.Items.Add(Car4CashResources.car4cashradioinsuranceunder6);
            insurancePicker.Items.Add(Car4CashResources.car4cashradioinsuranceover6);
            // The insurance picker is not in the pickers list, so it only re-evaluates the button
            // and never triggers a reload.
            insurancePicker.SelectedIndexChanged += (s, e) => CheckEnabledButton();
            form.Children.Add(new Label { Text = Car4CashResources.car4cashcalculatecarprice_insurance_text });
            form.Children.Add(insurancePicker);

            debtSwitch = new Switch { HorizontalOptions = LayoutOptions.End };
            form.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { new Label { Text = Car4CashResources.car4cashcalculatecarprice_installment_text, HorizontalOptions = LayoutOptions.FillAndExpand }, debtSwitch }
            });

            calculateButton = new Button
            {
                Margin = new Thickness(20, 10, 20, 20),
                Text = Car4CashResources.car4cashcalculatecarprice_calculate_button,
                IsEnabled = false,
                Style = (Style)Application.Current.Resources["Style-Button-Primary"],
            };
            calculateButton.Clicked += CalculateButton_Clicked;

            Content = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    backBar,
                    new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand, Content = form },
                    calculateButton,
                }
            };
        }

        /// <summary>
        /// Each call appends the picker at the next level, so calling order decides which service
        /// argument it feeds.
        /// </summary>
        private void AddPicker(StackLayout form, string label, string title)
        {
            var picker = new Picker { Title = title };
            picker.SelectedIndexChanged += Picker_SelectedIndexChanged;
            form.Children.Add(new Label { Text = label });
            form.Children.Add(picker);
            pickers.Add(picker);
        }

        private static void SetItems(Picker picker, List<string> items)
        {
            // Resetting the selection before clearing keeps SelectedIndex from pointing past the
            // emptied item list.
            picker.SelectedIndex = -1;
            picker.Items.Clear();
            // A null list leaves the picker empty, which CheckEnabledButton treats as "not
            // required" for levels 3 and up.
            foreach (var item in items ?? new List<string>())
            {
                picker.Items.Add(item);
            }
        }

        private string Selected(int level)
        {
            var picker = pickers[level];
            // An unchosen level yields null, and that null is what the service receives for it.
            return picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : null;
        }

        /// <summary>
        /// A new choice clears every later level and loads the next one from the service.
        /// </summary>
        private async void Picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            int level = pickers.IndexOf((Picker)sender);
            // A cleared selection, or a sender not in the list, reloads nothing; later levels keep
            // their items and only the button is rechecked.
            if (level < 0 || pickers[level].SelectedIndex < 0)
            {
                CheckEnabledButton();
                return;
            }
            for (int i = level + 1; i < pickers.Count; i++)
            {
                // Detaching the handler stops each cleared picker from re-entering this method and
                // firing a request of its own.
                pickers[i].SelectedIndexChanged -= Picker_SelectedIndexChanged;
                SetItems(pickers[i], null);
                pickers[i].SelectedIndexChanged += Picker_SelectedIndexChanged;
            }
            // The sub model picker is the last level, so choosing it loads nothing further.
            if (level + 1 < pickers.Count)
            {
                FullWaitingSign.ShowWaitingSign(this);
                try
                {
                    // Later levels were just cleared, so they go as null: choosing a year (level
                    // 2) sends brand, model, year, null, null, null, and the reply fills the gear
                    // picker.
                    var result = await PrinoMex.Current.Connection.C4CGetVehicleData(VehicleType,
                        Selected(0), Selected(1), Selected(2), Selected(3), Selected(4), Selected(5));
                    if (result.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(this, result);
                    }
                    else
                    {
                        // The reply is read as a JSON array of strings; a null value becomes an
                        // empty list, so the next picker stays empty and is not required.
                        SetItems(pickers[level + 1], JsonConvert.DeserializeObject<List<string>>(result.ResultValue ?? "[]"));
                    }
                }
                catch (Exception ex)
                {
                    // A failed request is only logged, so the next picker stays empty.
                    Helper.DebugError(this, ex);
                }
                finally
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            }
            // Runs after the load so the item counts it checks include the newly loaded list.
            CheckEnabledButton();
        }

        /// <summary>
        /// Brand, model and year are required; a later level is required only when it has items.
        /// </summary>
        private void CheckEnabledButton()
        {
            // The null checks let this run before the constructor has assigned the insurance
            // picker and the button.
            bool enabled = insurancePicker != null && insurancePicker.SelectedIndex >= 0;
            for (int i = 0; i < pickers.Count && enabled; i++)
            {
                // Example: brand, model and year are chosen and the gear list came back empty;
                // gear, engine and sub model then have no items, so the button enables once
                // insurance is picked.
                if (pickers[i].SelectedIndex < 0 && (i < 3 || pickers[i].Items.Count > 0))
                {
                    enabled = false;
                }
            }
            if (calculateButton != null)
            {
                calculateButton.IsEnabled = enabled;
            }
        }

        private async void CalculateButton_Clicked(object sender, EventArgs e)
        {
            // The choices are written into the shared draft object before the request, so they
            // stay stored even when the request fails.
            var calculate = Car4CashDraftModel.Current.CalculateCarPrice;
            calculate.CarBrand = Selected(0);
            calculate.CarModel = Selected(1);
            calculate.CarYear = Selected(2);
            calculate.CarGear = Selected(3);
            calculate.CarEngineSize = Selected(4);
            calculate.CarSubModel = Selected(5);
            calculate.CarInsurance = insurancePicker.SelectedIndex == 0 ? 1 : 0;
            // A toggled switch is stored as 1, otherwise 0.
            calculate.CarDebt = debtSwitch.IsToggled ? 1 : 0;

            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                // Insurance and debt are not sent here; they exist only in the draft model.
                var result = await PrinoMex.Current.Connection.C4CGetVehicleValue(VehicleType, calculate.CarBrand, calculate.CarModel,
                    calculate.CarYear, calculate.CarGear, calculate.CarEngineSize, calculate.CarSubModel);
                if (result.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, result);
                }
                else
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashCalculateCarPriceResult(result));
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                // Runs on every path, after an error dialog, a logged exception or the page push.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
    }
}

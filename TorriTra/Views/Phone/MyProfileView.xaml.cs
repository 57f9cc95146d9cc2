/*
 * Phone profile page that loads the user's sectors and profile details through the bound view
 * model when it appears, fills the entry fields, and hands its sector grid to the view model.
 * Sectors come from the cached settings list when it has entries; otherwise the fetched list fills
 * the grid and is cached. Saving checks the fields and passes either a built model or null to the
 * view model.
 */
using Rg.Plugins.Popup.Services;
using TorriTra.Models.MyProfile;
using TorriTra.Utils;
using TorriTra.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TorriTra.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyProfileView : ContentPage
    {
        /// <summary>
        /// Gathers fetched sectors that have a code, so they can be written to settings as the
        /// cached list.
        /// </summary>
        List<SectorMinimizedModel> _sectorList;
        public MyProfileView()
        {
            InitializeComponent();
            _sectorList = new List<SectorMinimizedModel>();

        }

        protected override void OnAppearing()
        {
            // Nothing loads unless the binding context is the profile view model.
            if (BindingContext is MyProfileViewModel viewModel)
            {
                // Both loaders are async void and not awaited, so they run side by side and the
                // grid is handed over before either finishes.
                GetUserSectors(viewModel);
                GetProfileInfo(viewModel);
                viewModel.SectorGrid = SectorGrid;
            }
            base.OnAppearing();
        }

        public async void GetProfileInfo(MyProfileViewModel myProfileViewModel)
        {
            var profileInfo = await myProfileViewModel.GetProfileInfo();
            if (profileInfo != null)
            {
                companyNameEntry.Text = profileInfo.CompanyName;
                emailEntry.Text = profileInfo.Email;
                surNameEntry.Text = profileInfo.LastName;
                phoneEntry.Text = profileInfo.Phone;
                nameEntry.Text = profileInfo.FirstName;
            }
        }

        public async void GetUserSectors(MyProfileViewModel myProfileViewModel)
        {
            // The fetch always runs, but its result is used only when the cached list is empty.
            var sectors = await myProfileViewModel.GetUserSectors();
            if (Utils.Settings.UserSectorList.Count > 0)
            {
                foreach (var sector in Utils.Settings.UserSectorList)
                {
                    myProfileViewModel.AddSector(SectorGrid, sector.SectorCode, sector.Id);
                }
            }
            else if (sectors != null && sectors.Count > 0)
            {
                foreach (var sector in sectors)
                {
                    if (sector.SectorCode != null)
                    {
                        myProfileViewModel.AddSector(SectorGrid, sector.SectorCode, sector.Id);
                        _sectorList.Add(new SectorMinimizedModel { SectorCode = sector.SectorCode, Id = sector.Id });
                    }
                }
                // An empty result leaves the cached list in settings unchanged.
                if (_sectorList != null && _sectorList.Count > 0)
                {
                    Utils.Settings.UserSectorList = _sectorList;
                }

            }
        }
        void ProfileUpdate_Clicked(object sender, EventArgs e)
        {
            if (BindingContext is MyProfileViewModel viewModel)
            {
                // Invalid when the email fails the check, a name is shorter than two characters,
                // or the phone is shorter than 11; for example, a 10-digit phone "0555123456"
                // fails, and null is sent instead of a model.
                if (!Utils.Extensions.MailValidation(emailEntry.Text) || surNameEntry.Text == null ||
                    phoneEntry.Text == null || nameEntry.Text == null ||
                    surNameEntry.Text.Length < 2 || phoneEntry.Text.Length < 11 ||
                    nameEntry.Text.Length < 2)
                {
                    viewModel.UpdateProfile(null);
                    return;
                }
                var customerInfo = new CustomerInfoModel
                {
                    CompanyName = companyNameEntry.Text,
                    Email = emailEntry.Text,
                    LastName = surNameEntry.Text,
                    Phone = phoneEntry.Text,
                    FirstName = nameEntry.Text,
                    DeviceCode = Utils.Settings.DeviceCode
                };
                viewModel.UpdateProfile(customerInfo);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // With a popup open, back closes all popups without awaiting and returns true, so the
            // page stays.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAllAsync(true);
                return true;
            }
            return base.OnBackButtonPressed();
        }
    }
}

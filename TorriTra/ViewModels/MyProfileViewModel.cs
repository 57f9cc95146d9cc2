/*
 * Manages the user's profile screen: it holds the list of sectors they follow and sends profile
 * updates that are gated on consent. AddSectorCommand fetches every sector once and caches it in
 * sectorModels. It offers the codes the user doesn't already have in Settings.UserSectorList
 * through a picker, and the picker's selection goes to ItemSelected. ItemSelected asks the server
 * to add the sector, updates Settings and calls AddSector, which builds a row in the StackLayout
 * that contains SectorGrid. Each row slides open on tap to reveal a delete image, which removes
 * the sector on the server, in Settings and on screen. UpdateProfile runs only after
 * Settings.IsKVKK is set; otherwise it shows the consent dialog, and acceptance resumes the
 * update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TorriTra.Models.MyProfile;
using TorriTra.Services.Dialog;
using TorriTra.Services.MyProfile;
using TorriTra.Services.Navigation;
using TorriTra.Utils;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace TorriTra.ViewModels
{
    public class MyProfileViewModel : BaseViewModel
    {
        protected readonly IProfileService _profileService;
        /// <summary>
        /// Sector codes offered in the picker, rebuilt on each AddSectorCommand run.
        /// </summary>
        List<string> PickerList;
        List<string> CurrentPickerList;
        /// <summary>
        /// Cache of every sector from the server. An empty list makes AddSectorCommand fetch again.
        /// </summary>
        List<SectorModel> sectorModels;
        /// <summary>
        /// Rows are added to this grid's parent StackLayout, not to the grid itself, so it must sit
        /// inside a StackLayout in the page.
        /// </summary>
        Grid grid = new Grid();

        StackLayout stackLayout = new StackLayout();

        public MyProfileViewModel(INavigationService navigationService, IDialogService dialogService) : base(navigationService, dialogService)
        {
            // The profile service comes from AppContainer rather than from a constructor parameter
            // like the other services.
            _profileService = AppContainer.Resolve<IProfileService>();
            PickerList = new List<string>();
            CurrentPickerList = new List<string>();
            sectorModels = new List<SectorModel>();
            Title = "Profil";
        }

        public override async Task InitializeAsync(object data)
        {
            await GetUserSectors();
        }

        public Grid SectorGrid
        {
            get { return grid; }
            set
            {
                SetProperty(ref grid, value);
            }
        }
        public StackLayout SectorStackLayout
        {
            get { return stackLayout; }
            set
            {
                SetProperty(ref stackLayout, value);
            }
        }

        public async Task<List<SectorModel>> GetUserSectors()
        {
            var sectorList = await _profileService.GetUserSectors();
            return sectorList;
        }

        /// <summary>
        /// The picker calls this with the chosen sector code. A null, non-string or unmatched value
        /// does nothing. Matching uses sectorModels, which AddSectorCommand has filled before it
        /// shows the picker.
        /// </summary>
        public async void ItemSelected(object obj)
        {
            var sectorName = obj as string;
            if(sectorName != null)
            {
                var sector = sectorModels.FirstOrDefault(x => x.SectorCode == sectorName);
                if(sector != null)
                {
                    // The server call comes first; Settings and the screen change only when it
                    // returns true.
                    var isAdded = await _profileService.SetUserSector(sector.Id);

                    if (isAdded)
                    {
                        // The local list is changed only after the server confirms, then a new
                        // list is assigned so the Settings setter runs and stores it; changing
                        // userSectorList alone would not save it.
                        List<SectorMinimizedModel> userSectorList = Settings.UserSectorList;
                        userSectorList.Add(new SectorMinimizedModel() { SectorCode = sector.SectorCode, Id = sector.Id });
                        Settings.UserSectorList = new List<SectorMinimizedModel>(userSectorList);
                        // The new row goes into the StackLayout that holds SectorGrid.
                        AddSector(SectorGrid, sectorName, sector.Id);
                    }
                    else
                    {
                        _dialogService.ShowResultPopup("Sektör eklenemedi, lütfen daha sonra tekrar deneyin.", "", "Tamam", true);
                    }
                }

            }
        }

        /// <summary>
        /// Builds one sector row and appends it to grid's parent StackLayout; nothing happens if
        /// grid is null or its parent is not a StackLayout. The row is an outer grid holding the
        /// delete image and a frame with the sector name in the same cell.
        /// </summary>
        public void AddSector(Grid grid, string sectorName, int sectorId)
        {
            if (grid != null)
            {
                var parentStackLayout = grid.Parent as StackLayout;
                if (parentStackLayout != null)
                {
                    // Exposes the StackLayout the rows are added to through the bound property.
                    SectorStackLayout = parentStackLayout;

                    Frame mainFrame = new Frame()
                    {
                        HasShadow = true,
                        BackgroundColor = Color.White,
                        CornerRadius = 5,
                        VerticalOptions = LayoutOptions.Start,
                        HeightRequest = 40,
                        WidthRequest = 40,
                        IsClippedToBounds = true
                    };

                    Label sectorLabel = new Label()
                    {
                        Text = sectorName,
                        TextColor = Color.Gray,
                        FontSize = FontSize16,
                        MaxLines = 1, LineBreakMode = LineBreakMode.TailTruncation,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        Margin = new Thickness(10, 0, 0, 0)
                    };

                    Label dashLabel = new Label()
                    {
                        Text = "-",
                        TextColor = Color.Gray,
                        FontSize = FontSize16,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center
                    };


                    Grid contentGrid = new Grid()
                    {
                        Margin = new Thickness(10, 3, 10, 3),
                        HeightRequest = 40,
                        VerticalOptions = LayoutOptions.Start
                    };

                    // A 9:1 star split gives the name label nine tenths of the row's width and the
                    // dash one tenth; for 200 units that is 180 and 20.
                    contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) });
                    contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                    contentGrid.Children.Add(sectorLabel, 0, 0);
                    contentGrid.Children.Add(dashLabel, 1, 0);

                    Image deleteImage = new Image()
                    {
                        Source = "delete",
                        Aspect = Aspect.AspectFit,
                        Margin = new Thickness(0, 0, 10, 0),
                        HeightRequest = 25,
                        WidthRequest = 25,
                        HorizontalOptions = LayoutOptions.End
                    };

                    Grid mainFrameGrid = new Grid()
                    {
                        Margin = new Thickness(10, 3, 10, 3),
                        HeightRequest = 40,
                        VerticalOptions = LayoutOptions.Start
                    };

                    // Toggles the frame: if it has been moved, it slides back to 0 in 300 ms;
                    // otherwise it slides 40 units left to reveal the delete image at the end of
                    // the row.
                    var tapped = new EventHandler(async (s, e) =>
                    {
                        if (s is Frame frame)
                        {
                            if(frame.TranslationX != 0)
                            await frame.TranslateTo(0, 0, 300);
                            else
                                await frame.TranslateTo(-40, 0, 300);
                        }

                    });

                    var tapGesture = new TapGestureRecognizer();
                    tapGesture.Tapped += tapped;

                    var deleteTapGesture = new TapGestureRecognizer();

                    // Removes the sector on the server first; on failure an error popup is shown
                    // and the row stays.
                    deleteTapGesture.Tapped += new EventHandler(async (s, e) =>
                    {
                        var isRemoved = await _profileService.RemoveUserSector(sectorId);

                        if (isRemoved)
                        {
                            List<SectorMinimizedModel> userSectorList = Settings.UserSectorList;

                            // FirstOrDefault yields null when no entry has this Id, and
                            // List.Remove(null) then returns false, leaving the list unchanged.
                            userSectorList.Remove(userSectorList.FirstOrDefault(x => x.Id == sectorId));

                            // As in ItemSelected, a new list is assigned so the Settings setter
                            // runs.
                            Settings.UserSectorList = new List<SectorMinimizedModel>(userSectorList);
                            var tappedImg = s as Image;
                            if (tappedImg != null)
                            {
                                // The tapped image's parent is the row grid built above, and that
                                // grid's parent is the StackLayout it was appended to, so this
                                // walk finds the row to remove.
                                var rowGrid = tappedImg.Parent as Grid;
                                if (rowGrid != null)
                                {
                                    var mainContent = rowGrid.Parent as StackLayout;
                                    if (mainContent != null)
                                    {
                                        // The row slides off screen to the left by the full device
                                        // width over 200 ms, and is removed after a further 205 ms
                                        // wait.
                                        await rowGrid.TranslateTo(-DeviceWidth, 0, 200);
                                        await Task.Delay(205);
                                        mainContent.Children.Remove(rowGrid);
                                    }
                                }
                            }
                        }
                        else
                        {
                            _dialogService.ShowResultPopup("Silme işlemi gerçekleşemedi, lütfen daha sonra tekrar deneyiniz.", "", "Tamam", true);
                        }
                    });

                    mainFrame.GestureRecognizers.Add(tapGesture);

                    deleteImage.GestureRecognizers.Add(deleteTapGesture);

                    mainFrame.Content = contentGrid;
                    mainFrameGrid.Children.Add(deleteImage);

                    // The frame is added after the image, so it is drawn over it in the same cell
                    // until slid aside.
                    mainFrameGrid.Children.Add(mainFrame);

                    parentStackLayout.Children.Add(mainFrameGrid);
                }
            }
        }



        public ICommand AddSectorCommand
        {
            get
            {
                return new Command(async (o) =>
                {

                    // The first run, or a run after an empty fetch, loads sectors from the server;
                    // later runs rebuild the picker list from the cache.
                    if ((sectorModels == null) || (sectorModels.Count == 0))
                    {
                        var sectors = await _profileService.GetSectors();
                        if (sectors is null)
                        {
                            _dialogService.ShowResultPopup("Sektör verisine erişilemedi, lütfen daha sonra tekrar deneyin", "", "Tamam", true);
                            return;
                        }
                        foreach (var item in sectors)
                        {
                            if (item.SectorCode != null)
                            {
                                // Codes already in Settings.UserSectorList are left out, and
                                // sectors with a null code are skipped. For sectors A, B and C
                                // with B already chosen, the picker offers A and C.
                                if (Settings.UserSectorList.FirstOrDefault(x => x.SectorCode == item.SectorCode) == null)
                                    PickerList.Add(item.SectorCode);
                            }
                        }
                        // The cache is filled only after a non-null fetch, so a failed fetch is
                        // retried on the next tap.
                        sectorModels = sectors;
                    }
                    else
                    {
                        PickerList = new List<string>();

                        foreach (var item in sectorModels)
                        {
                            if (item.SectorCode != null)
                            {
                                if (Settings.UserSectorList.FirstOrDefault(x=>x.SectorCode == item.SectorCode) == null)
                                    PickerList.Add(item.SectorCode);
                            }
                        }
                    }

                    // When every sector is already chosen the list is empty and no picker appears;
                    // IsBusy also blocks the picker.
                    if (PickerList != null && PickerList.Count > 0)
                    {
                        if (!IsBusy)
                            _dialogService.ShowPickerPopup(PickerList, true, null, new Command(ItemSelected));
                    }
                });
            }
        }

        public ICommand KVKKCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Shows the consent text with no data attached, so acceptance here only sets
                    // the flag and starts no profile update.
                    _dialogService.ShowGenericPhoneDialog("Onay", "KVKK onay metni", App.KVKK, cancelText: "Red",
                        okCommand: KVKKAcceptedCommand, cancelCommand: KVKKCanceledCommand);
                });
            }
        }

        public ICommand KVKKAcceptedCommand
        {
            get
            {
                return new Command(o =>
                {
                    // The consent flag is set whether or not a customer is passed.
                    Settings.IsKVKK = true;

                    if (o != null)
                    {
                        // When the dialog was opened by UpdateProfile, the customer comes back
                        // here and the update resumes, now passing the consent check.
                        var customer = o as CustomerInfoModel;
                        if (customer != null)
                        {
                            UpdateProfile(customer);
                            
                        }
                    }
                    
                });
            }
        }
        
        
        public ICommand KVKKCanceledCommand
        {
            get
            {
                return new Command(() =>
                {
                    _dialogService.ShowResultPopup("Üyelik işlemlerinizin onaylanması için KVKK metnini onaylamanız gerekiyor", "", "Tamam", true);
                });
            }
        }

        /// <summary>
        /// The order of checks is null input, then consent, then the server call; each failed check
        /// shows a popup and returns.
        /// </summary>
        public async void UpdateProfile(CustomerInfoModel customer)
        {
            if (customer is null)
            {
                _dialogService.ShowResultPopup("Lütfen bilgileri eksiksiz girin.", "", "Tamam", true);
                return;
            }

            if (!Settings.IsKVKK)
            {
                // The customer is attached as data so that the accept command can call
                // UpdateProfile again with it.
                _dialogService.ShowGenericPhoneDialog("Onay", "KVKK onay metni", App.KVKK, cancelText: "Red",
                    okCommand: KVKKAcceptedCommand, cancelCommand: KVKKCanceledCommand, data: customer);
                return;
            }

            var result = await _profileService.UpdateProfileInfo(customer);

            if (result is null)
            {
                _dialogService.ShowResultPopup("Kayıt işlemi tamamlanamadı, lütfen daha sonra tekrar deneyin", "", "Tamam", true);
                return;
            }
            else if (result.Errors.Count > 0)
            {
                var errorMessage = "";
                foreach (var item in result.Errors)
                {
                    errorMessage += " - " + item;
                }
                _dialogService.ShowResultPopup(errorMessage, "", "Tamam", true);
                return;
            }
            else if (result.Errors.Count == 0)
            {
                _dialogService.ShowResultPopup("Kayıt işlemi tamamlandı.", "", "Tamam", true);
                return;
            }
        }

        /// <summary>
        /// Returns the service's profile info as is, with no handling of a null result.
        /// </summary>
        public async Task<CustomerInfoModel> GetProfileInfo()
        {
            var result = await _profileService.GetProfileInfo();
            return result;
        }

    }
}

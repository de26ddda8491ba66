/*
 * Runs navigation inside the home shell. The ChangeChild command maps a page key to a child view
 * model and records CurrentPage, PreviousPage and SearchPreviousPage; for vault categories it also
 * loads the vault list for that category. TakeBack reads those fields to return to where the user
 * came from. The SearchText setter ties them to search: it switches to the search list on the
 * first typed character, refreshes results on every non-empty value and calls TakeBack when the
 * box is cleared on the search list. The add forms and the search list never touch SearchPreviousPage, so it keeps
 * the last top-level page to return to after a search.
 */
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Interfaces.IViews;
using System;
using System.CodeDom;
using System.Windows.Input;

namespace WeltaVik.ViewModel
{
    public class HomeViewModel : BaseViewModel, IHomeViewModel
    {
 


        private bool _IsEntries;
        private bool _IsPassword;
        private bool _IsNotes;
        private bool _IsContact;
        private bool _IsPaymentCards;
        private bool _IsBankAccounts;
        private bool _IsWifi;
        private bool _IsDriverLicense;
        private bool _IsPassport;
        private bool _IsGeneratePassword;
        private bool _IsAccountSetting;
        private string searchText;
        private bool isSearchableListVisible;
        private string _PreviousPage;
        private string _EditOrAdd;
        private string currentPage;
        private string searchPreviousPage;

        /// <summary>
        /// Opening All Entries here sets CurrentPage, PreviousPage and SearchPreviousPage to
        /// AllEntries, which gives TakeBack a starting point.
        /// </summary>
        public HomeViewModel(IHomeView view, IVaultListViewModel vaultListView, ISearchableListViewModel searchableList) : base(view)
        {
            RegistryHelper.CheckAndCreateAlertProtocolKeys();
            this.ChangeChild.Execute(HomeChildren.AllEntries);
            IsEntries = true;
            EditOrAdd = "Add";
            this.SearchableList = searchableList;
         
        }

     
        /// <summary>
        /// These are the page keys accepted by ChangeChild. The first group names shell pages. The
        /// lowercase hyphenated group names vault categories, which are also passed to the vault
        /// list as VaultName and stored as SearchPreviousPage.
        /// </summary>
        private class HomeChildren
        {
            public const string AllEntries = "AllEntries";
            public const string AddItems = "AddItems";
            public const string AddPassword = "AddPassword";
            public const string AddBankAccount = "AddBankAccount";
            public const string AddNotes = "AddNotes";
            public const string AddContact = "AddContact";
            public const string AddPaymentCard = "AddPaymentCard";
            public const string AddWiFi = "AddWiFi";
            public const string AddDriverLicense = "AddDriverLicense";
            public const string AddPassport = "AddPassport";
            public const string AddSSHKey = "AddSSHKey";
            public const string SearchList = "SearchList";
            public const string AccountSettings = "AccountSettings";
            public const string GeneratePassword = "GeneratePassword";
            public const string ProductPackage = "ProductPackage";
            public const string ChangePassword = "ChangePassword";
            public const string Password = "passwords";
            public const string BankAccount = "bank-accounts";
            public const string Notes = "notes";
            public const string Contact = "address";
            public const string PaymentCard = "payment-cards";
            public const string WiFi = "wifi-password";
            public const string DriverLicense = "drivers-license";
            public const string Passport = "passports";
        }

        /// <summary>
        /// This and the other Is* flags only store a value and raise a notification; this class
        /// reads none of them.
        /// </summary>
        public bool IsEntries
        {
            get { return _IsEntries; }
            set
            {
                _IsEntries = value;
                this.OnPropertyChanged("IsEntries");
            }
        }
        public bool IsPassword
        {
            get { return _IsPassword; }
            set
            {
                _IsPassword = value;
                OnPropertyChanged("IsPassword");
            }
        }
        public bool IsNotes
        {
            get { return _IsNotes; }
            set
            {
                _IsNotes = value;
                OnPropertyChanged("IsNotes");
            }
        }
        public bool IsContact
        {
            get { return _IsContact; }
            set
            {
                _IsContact = value;
                OnPropertyChanged("IsContact");
            }
        }
        public bool IsPaymentCards
        {
            get { return _IsPaymentCards; }
            set
            {
                _IsPaymentCards = value;
                OnPropertyChanged("IsPaymentCards");
            }
        }
        public bool IsBankAccounts
        {
            get { return _IsBankAccounts; }
            set
            {
                _IsBankAccounts = value;
                OnPropertyChanged("IsBankAccounts");
            }
        }
        public bool IsWifi
        {
            get { return _IsWifi; }
            set
            {
                _IsWifi = value;
                OnPropertyChanged("IsWifi");
            }
        }
        public bool IsDriverLicense
        {
            get { return _IsDriverLicense; }
            set
            {
                _IsDriverLicense = value;
                OnPropertyChanged("IsDriverLicense");
            }
        }
        public bool IsPassport
        {
            get { return _IsPassport; }
            set
            {
                _IsPassport = value;
                OnPropertyChanged("IsPassport");
            }
        }
        public bool IsGeneratePassword
        {
            get { return _IsGeneratePassword; }
            set
            {
                _IsGeneratePassword = value;
                OnPropertyChanged("IsGeneratePassword");
            }
        }

        public bool IsAccountSetting
        {
            get { return _IsAccountSetting; }
            set
            {
                _IsAccountSetting = value;
                this.OnPropertyChanged("IsAccountSetting");
            }
        }

        /// <summary>
        /// Navigation happens before the field is stored, so code reached from ChangeChild or
        /// TakeBack still sees the old text. Example: typing "a" on the Passwords list sets
        /// PreviousPage to SearchList, shows the search list and fills it for "a". Typing "ab" only
        /// refills it. Clearing the box calls TakeBack with "", and because CurrentPage is
        /// SearchList, that goes to SearchPreviousPage ("passwords") and reloads that list.
        /// </summary>
        public string SearchText
        {
            get 
            {
                return searchText; 
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // Only a one-character value switches page, so text that arrives longer than
                    // one character at once refreshes results without switching.
                    if (value.Length == 1)
                    {
                        PreviousPage = "SearchList";
                        ChangeChild.Execute("SearchList");
                    }
                    else if (value.Length < 1)
                    {
                        TakeBack(value);
                    }
                    CallSearchVaultList(value);
                }
                else if (CurrentPage == HomeChildren.SearchList)
                {
                    // Null or empty text on the search list goes back through TakeBack instead of
                    // searching; elsewhere, as when ChangeChild leaves the search, it only clears.
                    TakeBack(value);
                }

                searchText = value;
                OnPropertyChanged("SearchText");
            }
        }

        public ISearchableListViewModel SearchableList
        {
            get;set;
        }

        public bool IsSearchableListVisible
        {
            get { return isSearchableListVisible; }
            set
            {
                isSearchableListVisible = value;
                OnPropertyChanged("IsSearchableListVisible");
                // The inverse property is computed, so its change is raised here as well for
                // bindings to re-read it.
                OnPropertyChanged("IsSearchableListInVisible");
            }
        }

        public bool IsSearchableListInVisible
        {
            get
            {
                return !this.IsSearchableListVisible;
            }
        }

        /// <summary>
        /// Holds a page key, "SearchList" or "VaultList"; TakeBack decides where to return from it.
        /// </summary>
        public string PreviousPage
        {
            get { return _PreviousPage; }
            set
            {
                _PreviousPage = value;
                OnPropertyChanged("PreviousPage");

            }

        }
        public string EditOrAdd
        {
            get { return _EditOrAdd; }
            set
            {
                _EditOrAdd = value;
                OnPropertyChanged("EditOrAdd");

            }

        }
        public string CurrentPage
        {
            get { return currentPage; }
            set
            {
                currentPage = value;
                OnPropertyChanged("CurrentPage");
            }
        }

        /// <summary>
        /// Top-level pages and vault categories set this; the add forms and the search list leave
        /// it unchanged.
        /// </summary>
        public string SearchPreviousPage
        {
            get { return searchPreviousPage; }
            set
            {
                searchPreviousPage = value;
                OnPropertyChanged("SearchPreviousPage");
            }
        }

        /// <summary>
        /// A new command is built on each read. Any exception inside the switch is caught and
        /// shown, and a failing switch keeps whatever state was already assigned. An unknown or
        /// null key matches no case and does nothing.
        /// </summary>
        public ICommand ChangeChild
        {
            get => new RelayCommand<string>((type) =>
            {
                try
                {
                    switch (type)
                {
                    case HomeChildren.AllEntries:
                         
                            this.SearchPreviousPage = HomeChildren.AllEntries;
                            CurrentPage = HomeChildren.AllEntries;
                            if (PreviousPage == "SearchList")
                            {
                                SearchText = "";
                            }
                            PreviousPage = currentPage;
                            // The entry list is refilled before its view is shown.
                            IoC.Get<IAllEntriesViewModel>().FillVaultList();
                        this.ChangeActiveChild<IAllEntriesViewModel>();
                        break;
                    case HomeChildren.AddItems:
                            this.SearchPreviousPage = HomeChildren.AddItems;
                            CurrentPage = HomeChildren.AddItems;
                            if (PreviousPage == "SearchList")
                            {
                                SearchText = "";
                            }
                            PreviousPage = currentPage;
                            this.ChangeActiveChild<IAddItemViewModel>();
                            break;
                    // Add forms change only CurrentPage. PreviousPage stays as the page that
                    // opened them, usually "AddItems", which records itself, so TakeBack returns
                    // there.
                    case HomeChildren.AddPassword:
                            CurrentPage = HomeChildren.AddPassword;
                            this.ChangeActiveChild<IAddPasswordViewModel>();
                            break;
                    case HomeChildren.AddBankAccount:
                            CurrentPage = HomeChildren.AddBankAccount;
                            this.ChangeActiveChild<IAddBankAccountViewModel>();
                            break;
                    case HomeChildren.AddNotes:
                            CurrentPage = HomeChildren.AddNotes;
                            this.ChangeActiveChild<IAddNotesViewModel>();
                            break;
                    case HomeChildren.AddContact:
                            CurrentPage = HomeChildren.AddContact;
                            this.ChangeActiveChild<IAddContactViewModel>();
                            break;
                    case HomeChildren.AddPaymentCard:
                            CurrentPage = HomeChildren.AddPaymentCard;
                            this.ChangeActiveChild<IAddPaymentCardViewModel>();
                            break;
                    case HomeChildren.AddWiFi:
                            CurrentPage = HomeChildren.AddWiFi;
                            this.ChangeActiveChild<IAddWiFiViewModel>();
                            break;
                    case HomeChildren.AddDriverLicense:
                            CurrentPage = HomeChildren.AddDriverLicense;
                            this.ChangeActiveChild<IAddDriverLicenseViewModel>();
                            break;
                    case HomeChildren.AddPassport:
                            CurrentPage = HomeChildren.AddPassport;
                            this.ChangeActiveChild<IAddPassportViewModel>();
                            break;
                    case HomeChildren.AddSSHKey:
                            CurrentPage = HomeChildren.AddSSHKey;
                            this.ChangeActiveChild<IAddSSHKeyViewModel>();
                            break;
                    // PreviousPage is copied from currentPage before CurrentPage is overwritten,
                    // so it holds the page being left. Example: opened from the Passwords list,
                    // PreviousPage becomes "passwords", and TakeBack's final branch reopens that
                    // list. Left from the search list, it becomes the page the search started
                    // from, which SearchPreviousPage holds until this page takes it over.
                    case HomeChildren.AccountSettings:
                            PreviousPage = currentPage;
                            CurrentPage = HomeChildren.AccountSettings;
                            if (PreviousPage == "SearchList")
                            {
                                SearchText = "";
                                PreviousPage = this.SearchPreviousPage;
                            }
                            this.SearchPreviousPage = HomeChildren.AccountSettings;
                            this.ChangeActiveChild<IAccountSettingViewModel>();
                        break;
                    case HomeChildren.ProductPackage:
                            PreviousPage = currentPage;
                            CurrentPage = HomeChildren.ProductPackage;
                            if (PreviousPage == "SearchList")
                            {
                                SearchText = "";
                                PreviousPage = this.SearchPreviousPage;
                            }
                            this.SearchPreviousPage = HomeChildren.ProductPackage;
                            this.ChangeActiveChild<IProductPackageViewModel>();
                        break;
                    case HomeChildren.ChangePassword:
                            PreviousPage = currentPage;
                            CurrentPage = HomeChildren.ChangePassword;
                            if (PreviousPage == "SearchList")
                            {
                                SearchText = "";
                                PreviousPage = this.SearchPreviousPage;
                            }
                            this.SearchPreviousPage = HomeChildren.ChangePassword;
                            this.ChangeActiveChild<IChangePasswordViewModel>();
                            break;
                    case HomeChildren.GeneratePassword:
                            PreviousPage = currentPage;
                            CurrentPage = HomeChildren.GeneratePassword;
                            if (PreviousPage == "SearchList")
                            {
                                SearchText = "";
                                PreviousPage = this.SearchPreviousPage;
                            }
                            this.SearchPreviousPage = HomeChildren.GeneratePassword;
                            this.ChangeActiveChild<IGeneratePasswordViewModel>();
                            break;
                    // SearchPreviousPage is kept, so clearing the search can return to the page
                    // the search started from.
                    case HomeChildren.SearchList:
                            CurrentPage = HomeChildren.SearchList;
                            this.ChangeActiveChild<ISearchableListViewModel>();
                            break;
                    // All vault categories share the vault list view. PreviousPage becomes
                    // "VaultList" so TakeBack reloads a list, and the category key is passed
                    // through as its name.
                    case HomeChildren.Password:
                            this.SearchPreviousPage = HomeChildren.Password;
                            CurrentPage = HomeChildren.Password;
                            if (PreviousPage == "SearchList")
                            {
                                SearchText = "";
                            }
                            PreviousPage = "VaultList";
                            CallVaultList(HomeChildren.Password);
                        break;
                    case HomeChildren.BankAccount:
                            this.SearchPreviousPage = HomeChildren.BankAccount;
                            CurrentPage = HomeChildren.BankAccount;
                            if (PreviousPage == "SearchList")
                            {
                                SearchText = "";
                            }
                            PreviousPage = "VaultList";
                            CallVaultList(HomeChildren.BankAccount);
                        break;
                    case HomeChildren.Notes:
                            this.SearchPreviousPage = HomeChildren.Notes;
                            CurrentPage = HomeChildren.Notes;
                            if (PreviousPage == "SearchList")
                            {
                                SearchText = "";
                            }
                            PreviousPage = "VaultList";
                            CallVaultList(HomeChildren.Notes);
                            break;
                    case HomeChildren.Contact:
                            this.SearchPreviousPage = HomeChildren.Contact;
                            CurrentPage = HomeChildren.Contact;
                            if (PreviousPage == "SearchList")
                            {
                                SearchText = "";
                            }
                            PreviousPage = "VaultList";
                            CallVaultList(HomeChildren.Contact);
                        break;
                    case HomeChildren.PaymentCard:
                            this.SearchPreviousPage = HomeChildren.PaymentCard;
                            CurrentPage = HomeChildren.PaymentCard;
                            if (PreviousPage == "SearchList")
                            {
                                SearchText = "";
                            }
                            PreviousPage = "VaultList";
                            CallVaultList(HomeChildren.PaymentCard);
                        break;
                    case HomeChildren.WiFi:
                            this.SearchPreviousPage = HomeChildren.WiFi;
                            CurrentPage = HomeChildren.WiFi;
                            if (PreviousPage == "SearchList")
                            {
                                SearchText = "";
                            }
                            PreviousPage = "VaultList";
                            CallVaultList(HomeChildren.WiFi);
                        break;
                    case HomeChildren.DriverLicense:
                            this.SearchPreviousPage = HomeChildren.DriverLicense;
                            CurrentPage = HomeChildren.DriverLicense;
                            if (PreviousPage == "SearchList")
                            {
                                SearchText = "";
                            }
                            PreviousPage = "VaultList";
                            CallVaultList(HomeChildren.DriverLicense);
                            break;
                    case HomeChildren.Passport:
                            this.SearchPreviousPage = HomeChildren.Passport;
                            CurrentPage = HomeChildren.Passport;
                            if (PreviousPage == "SearchList")
                            {
                                SearchText = "";
                            }
                            PreviousPage = "VaultList";
                            CallVaultList(HomeChildren.Passport);
                        break;
                }
                }catch(Exception)
                {
                    ShowErrorMessage("Failed", "Something went wrong. Please try again later.");
                }
            });
        }

        /// <summary>
        /// Assigns the category before refilling the list, then switches the shell to it.
        /// </summary>
        public void CallVaultList(string vaultName)
        {
            IoC.Get<IVaultListViewModel>().VaultName = vaultName;
            IoC.Get<IVaultListViewModel>().FillVaultList();
            this.ChangeActiveChild<IVaultListViewModel>();
        }
        /// <summary>
        /// Only refreshes the search results; the current page is not changed.
        /// </summary>
        public void CallSearchVaultList(string searchText)
        {
            IoC.Get<ISearchableListViewModel>().FillSearchVaultList(searchText);
        }

        /// <summary>
        /// vaultname serves as the category for "VaultList" and as the search text for
        /// "SearchList". In the search case, if the search list is showing it goes to
        /// SearchPreviousPage; otherwise non-empty text reopens the search and refills it, and
        /// empty text goes to SearchPreviousPage. Any other PreviousPage is passed to ChangeChild
        /// as a key, so a null one does nothing.
        /// </summary>
        public void TakeBack(string vaultname)
        {
            if(PreviousPage == "AddItems")
            {
                this.ChangeChild.Execute(HomeChildren.AddItems);
            }
            else if(PreviousPage == "VaultList")
            {
                CallVaultList(vaultname);
            }
            else if(PreviousPage == "AllEntries")
            {
                ChangeChild.Execute("AllEntries");
            }
            else if(PreviousPage == "ProductPackage")
            {
                ChangeChild.Execute("ProductPackage");
            }
            else if (PreviousPage == "AccountSettings")
            {
                ChangeChild.Execute("AccountSettings");
            }
            else if (PreviousPage == "SearchList")
            {
                if (CurrentPage == "SearchList")
                {
                    ChangeChild.Execute(this.SearchPreviousPage);
                }
                else if (!string.IsNullOrEmpty(vaultname))
                {
                    this.ChangeChild.Execute("SearchList");
                    CallSearchVaultList(vaultname);
                }
                else
                {
                    ChangeChild.Execute(this.searchPreviousPage);
                }
                    
            }
            else
            {
                ChangeChild.Execute(PreviousPage);
            }
        }
    }
}

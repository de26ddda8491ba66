/*
 * Drives the screen where the user picks which kind of vault item to add. Free-product users are
 * sent to the product package screen. For everyone else, the home view model's mode is set to
 * "Add", the target form's view model gets its heading, and the home view model switches to that
 * child screen. The ScreenChildren constants serve as both the switch labels and the navigation
 * keys passed to ChangeChild.
 */
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Interfaces.IViews;
using System.Windows.Input;

namespace WeltaVik.ViewModel
{
    public class AddItemViewModel : BaseViewModel, IAddItemViewModel
    {
        public AddItemViewModel(IAddItemView view) : base(view)
        {
        }

        #region Bind_Commands
        public ICommand AllEntriesView
        {
            // Navigates straight to the full entries list, with no product check.
            get { return new RelayCommand(() => { IoC.Get<IHomeViewModel>().ChangeChild.Execute("AllEntries"); }); }
        }

        public ICommand ChangeScreen
        {
            get
            {
                return new RelayCommand<string>(type =>
                {
                    if (SQLiteDatabaseHelper.GetProductInfo().identifier == "com.weltavik.free")
                    {
                        IoC.Get<IHomeViewModel>().ChangeChild.Execute("ProductPackage");
                    }
                    else
                    {
                        // This is set before navigating so the opened form's save command takes
                        // its add path.
                        IoC.Get<IHomeViewModel>().EditOrAdd = "Add";
                        // A type with no matching case, including ScreenChildren.AddSSHKey, only
                        // sets EditOrAdd and stays on this screen.
                        switch (type)
                        {
                            case ScreenChildren.AddPassword:
                                IoC.Get<IAddPasswordViewModel>().PageHeading = "Add Password";
                                IoC.Get<IHomeViewModel>().ChangeChild.Execute(ScreenChildren.AddPassword);
                                break;
                            case ScreenChildren.AddBankAccount:
                                IoC.Get<IAddBankAccountViewModel>().PageHeading = "Add Bank Account";
                                IoC.Get<IHomeViewModel>().ChangeChild.Execute(ScreenChildren.AddBankAccount);
                                break;
                            case ScreenChildren.AddNotes:
                                IoC.Get<IAddNotesViewModel>().PageHeading = "Add Notes";
                                IoC.Get<IHomeViewModel>().ChangeChild.Execute(ScreenChildren.AddNotes);
                                break;
                            case ScreenChildren.AddContact:
                                IoC.Get<IAddContactViewModel>().PageHeading = "Add Contact";
                                IoC.Get<IHomeViewModel>().ChangeChild.Execute(ScreenChildren.AddContact);
                                break;
                            case ScreenChildren.AddPaymentCard:
                                IoC.Get<IAddPaymentCardViewModel>().PageHeading = "Add Payment Card";
                                IoC.Get<IHomeViewModel>().ChangeChild.Execute(ScreenChildren.AddPaymentCard);
                                break;
                            case ScreenChildren.AddWiFi:
                                IoC.Get<IAddWiFiViewModel>().PageHeading = "Add WiFi";
                                IoC.Get<IHomeViewModel>().ChangeChild.Execute(ScreenChildren.AddWiFi);
                                break;
                            case ScreenChildren.AddDriverLicense:
                                IoC.Get<IAddDriverLicenseViewModel>().PageHeading = "Add Driver's License";
                                IoC.Get<IHomeViewModel>().ChangeChild.Execute(ScreenChildren.AddDriverLicense);
                                break;
                            case ScreenChildren.AddPassport:
                                IoC.Get<IAddPassportViewModel>().PageHeading = "Add Passport";
                                IoC.Get<IHomeViewModel>().ChangeChild.Execute(ScreenChildren.AddPassport);
                                break;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// The string values double as the child-screen names that ChangeChild accepts, so they
        /// must match what the home view model expects.
        /// </summary>
        private class ScreenChildren
        {
            public const string AddPassword = "AddPassword";
            public const string AddBankAccount = "AddBankAccount";
            public const string AddNotes = "AddNotes";
            public const string AddContact = "AddContact";
            public const string AddPaymentCard = "AddPaymentCard";
            public const string AddWiFi = "AddWiFi";
            public const string AddDriverLicense = "AddDriverLicense";
            public const string AddPassport = "AddPassport";
            public const string AddSSHKey = "AddSSHKey";
        }
        #endregion Bind_Commands
    }
}

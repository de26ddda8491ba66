/*
 * Runs the master-password change for the signed-in user. ValidateNewPassword checks the form
 * first. ChangePass then asks the service to change the password, passing SHA-256 hashes,
 * re-encrypts every locally stored item under a key built from the new password, and uploads the
 * items in bulk. Only after the upload succeeds does it save the new password to
 * Settings.Default.Fact and rewrite the local user info. If a step throws before that save,
 * RestorePassword sets the old password on the service again and rebuilds the old key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces.IDataFetcher;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Models;
using WeltaVik.ViewModel.Properties;

namespace WeltaVik.ViewModel
{
    public class ChangePasswordViewModel : BaseViewModel, IChangePasswordViewModel
    {
        private string _PageHeading;
        private string currentPassword;
        private string newPassword;
        private string confirmPassword;
        private bool isCurrentPasswordVisible;
        private bool isNewPasswordVisible;
        private bool isConfirmPasswordVisible;

        public ChangePasswordViewModel(IChangePasswordView view) : base(view)
        {
            PageHeading = "Change Password";
        }

        public string PageHeading
        {
            get => _PageHeading;
            set
            {
                _PageHeading = value;
                OnPropertyChanged(nameof(PageHeading));
            }
        }
        /// <summary>
        /// Each of the three password setters also pushes the text into the view through its
        /// matching Set method before raising the notification, so assigning here, as ClearFields
        /// does, updates the view's box too.
        /// </summary>
        public string CurrentPassword
        {
            get => currentPassword;
            set
            {
                currentPassword = value;
                (this.View as IChangePasswordView).SetCurrentPassword(currentPassword);
                OnPropertyChanged(nameof(CurrentPassword));
            }
        }
        public string NewPassword
        {
            get => newPassword;
            set
            {
                newPassword = value;
                (this.View as IChangePasswordView).SetNewPassword(newPassword);
                OnPropertyChanged(nameof(NewPassword));
            }
        }
        public string ConfirmPassword
        {
            get => confirmPassword;
            set
            {
                confirmPassword = value;
                (this.View as IChangePasswordView).SetConfirmPassword(confirmPassword);
                OnPropertyChanged(nameof(ConfirmPassword));
            }
        }
        /// <summary>
        /// The Hidden property has no field of its own, so the Visible setter raises both
        /// notifications to keep the two bindings in step.
        /// </summary>
        public bool IsCurrentPasswordHidden => !IsCurrentPasswordVisible;
        public bool IsCurrentPasswordVisible
        {
            get => isCurrentPasswordVisible;
            set
            {
                isCurrentPasswordVisible = value;
                OnPropertyChanged(nameof(IsCurrentPasswordVisible));
                OnPropertyChanged(nameof(IsCurrentPasswordHidden));
            }
        }
        public bool IsNewPasswordHidden => !IsNewPasswordVisible;
        public bool IsNewPasswordVisible
        {
            get => isNewPasswordVisible;
            set
            {
                isNewPasswordVisible = value;
                OnPropertyChanged(nameof(IsNewPasswordVisible));
                OnPropertyChanged(nameof(IsNewPasswordHidden));
            }
        }
        public bool IsConfirmPasswordHidden => !IsConfirmPasswordVisible;
        public bool IsConfirmPasswordVisible
        {
            get => isConfirmPasswordVisible;
            set
            {
                isConfirmPasswordVisible = value;
                OnPropertyChanged(nameof(IsConfirmPasswordVisible));
                OnPropertyChanged(nameof(IsConfirmPasswordHidden));
            }
        }

        private List<Items> decryptedItems;
        public List<Items> DecryptedItems
        {
            get => decryptedItems;
            set
            {
                decryptedItems = value;
                OnPropertyChanged(nameof(DecryptedItems));
            }
        }
        #region Commands
        public ICommand ToggleCurrentPasswordVisibility => new RelayCommand(() =>
        {
            IsCurrentPasswordVisible = !IsCurrentPasswordVisible;
        });

        public ICommand ToggleNewPasswordVisibility => new RelayCommand(() =>
        {
            IsNewPasswordVisible = !IsNewPasswordVisible;
        });

        public ICommand ToggleConfirmPasswordVisibility => new RelayCommand(() =>
        {
            IsConfirmPasswordVisible = !IsConfirmPasswordVisible;
        });

        /// <summary>
        /// Validation shows its own error and stops the command on failure. Otherwise the loader is
        /// shown and ChangePass runs, and ChangePass hides the loader again in each of its
        /// branches.
        /// </summary>
        public ICommand ChangePassword => new RelayCommand(() =>
        {
            if (ValidateNewPassword())
            {
                ShowLoader();
                ChangePass();
            }
        });

        public async Task ChangePass()
        {
            // Only SHA-256 hashes of the three fields are passed, together with the current token.
            // A null result counts as failure below.
            var result = await IoC.Get<IVaultFetchers>().ChangePassword(Constants.UserToken, (EncDec.ComputeSha256Hash(CurrentPassword)), EncDec.ComputeSha256Hash(NewPassword), EncDec.ComputeSha256Hash(ConfirmPassword));
            if (result?.Status == true)
            {
                try
                {
                    // All Items
                    Constants.UserToken = result.Data.Token;
                    // Re-encryption and upload come before anything is committed locally. If
                    // UpdateBulkItems throws, Fact still holds the old password, and the catch
                    // block uses that to decide whether to restore.
                    var encryptedItems = DecEncAllItems(result.Data.Token);
                    await UpdateBulkItems(encryptedItems);

                    // Update settings with the new password, now that the items are under its key
                    Settings.Default.Fact = NewPassword;
                    Settings.Default.Save();

                    // User info
                    SQLiteDatabaseHelper.DeleteAllUserInfo();
                    // The stored row gets the hash of the new password, and Constants.UserPass is
                    // read back from it, so EnterMasterPasswordViewModel then checks against the
                    // new hash.
                    SQLiteDatabaseHelper.InsertUserInfo(result, EncDec.ComputeSha256Hash(NewPassword));                  
                    Constants.UserPass = SQLiteDatabaseHelper.GetUserInfo().MasterPass;
                    IoC.Get<IAllEntriesViewModel>().RefreshItems();
                    ClearFields();
                    HideLoader();
                    ShowMessageBox("Successful", "Password has been changed");
                    IoC.Get<IHomeViewModel>().TakeBack();
                }
                catch (Exception e)
                {
                    // Until the items are stored under the new key, the old password is kept
                    if (Settings.Default.Fact != NewPassword)
                    {
                        // Example: the bulk upload fails, Fact is still the old password and
                        // differs from NewPassword, so the service password is set back. If the
                        // failure comes after Save, the two are equal and no restore is made. The
                        // same holds when the new password equals the current one.
                        await RestorePassword();
                    }
                    HideLoader();
                    ShowErrorMessage("Failed", e.Message);
                }
            }
            else
            {
                // A 401 first sends the user to login, and the error box and HideLoader still
                // follow.
                if (result?.Message == "HTTP Error: 401")
                {
                    GetToLogin401Error();
                }
                ShowErrorMessage("Login Failed", result?.Message ?? "Something went wrong. Please try again later.");
                HideLoader();
            }
        }

        /// <summary>
        /// Checks stop at the first failure, each with its own message. The current password is
        /// compared as plain text with Fact. The new one must be longer than four characters, with
        /// null counting as 0: "abcd" is rejected and "abcde" passes. New and confirm must match
        /// exactly.
        /// </summary>
        public bool ValidateNewPassword()
        {
            if (CurrentPassword != Settings.Default.Fact)
            {
                ShowErrorMessage("Required!", "Current password is not correct");
                return false;
            }
            if ((NewPassword?.Length ?? 0) <= 4)
            {
                ShowErrorMessage("Required!", "New Password should be more than 4 characters");
                return false;
            }
            if (NewPassword != ConfirmPassword)
            {
                ShowErrorMessage("Failed", "New Password and Confirm Password are not matched");
                return false;
            }
            return true;
        }

        public List<BulkItems> DecEncAllItems(string token)
        {
            // The items are read while PassFact and the key still follow the old password, because
            // the switch happens only on the lines below.
            List<Items> OldItemList = SQLiteDatabaseHelper.GetDecryptedAllItems();

            // Generate and update the new key
            Constants.PassFact = NewPassword;
            Constants.SetSecretKey(Constants.PassFact);
            Constants.SetPBKDF2();

            // Update user token
            Constants.UserToken = token;

            // Encrypting
            List<BulkItems> EncryptedItems = new List<BulkItems>();

            // Each item becomes one BulkItems with an empty folder and its vault and key. Every
            // field keeps its key and type, and only the value goes through EncDec.Encrypt. An
            // empty item list still yields a list that gets uploaded.
            OldItemList.ForEach(item =>
            {
                var bulkItems = new BulkItems()
                {
                    folder = "",
                    vault = item.vault,
                    item = item.key,
                    fields = item.fields.Select(f => new Fields()
                    {
                        key = f.key,
                        value = EncDec.Encrypt(f.value),
                        type = f.type,
                    }).ToList()
                };
                EncryptedItems.Add(bulkItems);
            });

            return EncryptedItems;
        }

        public async Task UpdateBulkItems(List<BulkItems> newEncryptedItemList)
        {
            var response = await IoC.Get<IVaultCRUD>().UpdateBulkItems(Constants.UserToken, newEncryptedItemList);
            // A null response or any status other than true becomes an exception carrying the
            // service message or a generic text, which ChangePass catches.
            if (response?.Status != true)
            {
                throw new Exception(response?.Message ?? "Something went wrong. Please try again later.");
            }
        }

        /// <summary>
        /// The items on the service are still under the old key: the old password is set there
        /// again, and the key and the session here follow it.
        /// </summary>
        private async Task RestorePassword()
        {
            // The hashes are reversed from ChangePass: the new hash acts as current, and the old
            // hash as both new and confirm.
            var restored = await IoC.Get<IVaultFetchers>().ChangePassword(Constants.UserToken, EncDec.ComputeSha256Hash(NewPassword), EncDec.ComputeSha256Hash(CurrentPassword), EncDec.ComputeSha256Hash(CurrentPassword));
            // The key is rebuilt from Fact, which still holds the old password, whether or not the
            // service call succeeded.
            Constants.PassFact = Settings.Default.Fact;
            Constants.SetSecretKey(Constants.PassFact);
            Constants.SetPBKDF2();
            if (restored?.Status == true)
            {
                Constants.UserToken = restored.Data.Token;
                // UserPass is not updated on this path, so the new row pairs the restored token
                // with the old password hash.
                SQLiteDatabaseHelper.DeleteAllUserInfo();
                SQLiteDatabaseHelper.InsertUserInfo(restored, Constants.UserPass);
            }
        }

        public void ClearFields()
        {
            CurrentPassword = string.Empty;
            NewPassword = string.Empty;
            ConfirmPassword = string.Empty;
        }

        public ICommand CloseForm => new RelayCommand(() =>
        {
            IoC.Get<IHomeViewModel>().TakeBack();
        });
        #endregion
    }
}

/*
 * Sends the entered email to the service's forgot-password call. On success it shows the service
 * message and returns to login. On failure it handles a 401 and shows the service message or a
 * generic text.
 */
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces.IDataFetcher;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Models;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace WeltaVik.ViewModel
{
    public class ForgotPasswordViewModel : BaseViewModel, IForgotPasswordViewModel
    {
        private string email;

        public ForgotPasswordViewModel(IForgotPasswordView view) : base(view)
        {

        }

        public string Email
        {
            get => email;
            set
            {
                email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        /// <summary>
        /// Each get builds a new RelayCommand that starts ForgotPassword with the current Email.
        /// </summary>
        public ICommand ForgotPassCode => new RelayCommand(() =>
        {
            ForgotPassword(Email);
        });

        public ICommand ReturnLogin => new RelayCommand(() =>
        {
            ChangeMainChild<ILoginViewModel>();
        });

        public async Task ForgotPassword(string email)
        {
            var result = await IoC.Get<IVaultFetchers>().ForgotPassword(email);
            if (result?.Status == true)
            {
                // The success message is also shown through ShowErrorMessage, titled "Email
                // Sent!".
                ShowErrorMessage("Email Sent!", result?.Message);
                ChangeMainChild<ILoginViewModel>();
            }
            else
            {
                // On a 401 the user is first sent to login, and the failure message is still
                // shown.
                if (result?.Message == "HTTP Error: 401")
                {
                    GetToLogin401Error();
                }
                ShowErrorMessage("Operation Failed", result?.Message ?? "Something went wrong. Please try again later.");
            }
        }
    }
}

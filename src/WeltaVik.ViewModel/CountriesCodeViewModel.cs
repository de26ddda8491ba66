/*
 * Runs a country dialling-code picker dialog owned by the main window. Its list is rebuilt from
 * CountryCodeList each time the search text changes. Picking a row writes that country's code into
 * one of three code fields of the add-contact view model, chosen by WhichField, and then closes
 * the dialog. WhichField should therefore be set before Show.
 */
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace WeltaVik.ViewModel
{
    public class CountriesCodeViewModel : BaseViewModel, ICountriesCodeViewModel
    {
        private ObservableCollection<CountryCode> _Countries;
        private string _WhichField;
        private string _SearchText;

        public CountriesCodeViewModel(ICountriesCodeView view, IMainViewModel mainViewModel) : base(view)
        {
            view.SetOwner(mainViewModel.View);
            Countries = new ObservableCollection<CountryCode>(CountryCodeList.GetCountries());
        }

        public ObservableCollection<CountryCode> Countries
        {
            get => _Countries;
            set
            {
                _Countries = value;
                OnPropertyChanged(nameof(Countries));
            }
        }

        public string WhichField
        {
            get => _WhichField;
            set
            {
                _WhichField = value;
                OnPropertyChanged(nameof(WhichField));
            }
        }

        public string SearchText
        {
            get => _SearchText;
            set
            {
                _SearchText = value;
                UpdateCountriesList();
                OnPropertyChanged(nameof(SearchText));
            }
        }

        /// <summary>
        /// Empty or whitespace text restores the full list. Otherwise a country stays if its Name
        /// or Iso contains the text, ignoring case, and a null Name or Iso simply fails its test.
        /// Example: "an" keeps every country whose name or ISO code contains "an", "AN" or "An". A
        /// new collection replaces the old one on each keystroke.
        /// </summary>
        private void UpdateCountriesList()
        {
            if (string.IsNullOrWhiteSpace(SearchText))
            {
                Countries = new ObservableCollection<CountryCode>(CountryCodeList.GetCountries());
            }
            else
            {
                var filtered = CountryCodeList.GetCountries()
                    .Where(c => c.Name?.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                c.Iso?.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0)
                    .ToList();
                Countries = new ObservableCollection<CountryCode>(filtered);
            }
        }

        /// <summary>
        /// ShowDialog returns a nullable result, and a null result is read as false.
        /// </summary>
        public bool Show(bool selfClose = false)
        {
            return (View as ICountriesCodeView).ShowDialog(selfClose).GetValueOrDefault();
        }
        public void Close()
        {
            (View as ICountriesCodeView).Close();
        }

        /// <summary>
        /// A WhichField other than the three names sets nothing, but the dialog still closes and
        /// the black loader is hidden.
        /// </summary>
        public ICommand SelectCountry => new RelayCommand<CountryCode>((country) =>
        {
            if (WhichField == "MobileCode")
            {
                IoC.Get<IAddContactViewModel>().MobileCode = country.Code;
            }
            else if (WhichField == "PhoneCode")
            {
                IoC.Get<IAddContactViewModel>().PhoneCode = country.Code;
            }
            else if (WhichField == "FaxCode")
            {
                IoC.Get<IAddContactViewModel>().FaxCode = country.Code;
            }
            Close();
            HideBlackLoader();
        });
    }
}

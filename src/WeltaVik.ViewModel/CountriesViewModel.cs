/*
 * Runs a country-name picker dialog owned by the main window, with a search box that rebuilds the
 * list from CountriesList on each change. Selecting a country writes its Name into the Country of
 * the passport, driver-license or contact view model, chosen by WhichForm, and then closes.
 * Callers set WhichForm before showing the dialog.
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
    public class CountriesViewModel : BaseViewModel, ICountriesViewModel
    {
        private ObservableCollection<Country> _Countries;
        private string _WhichForm;
        private string _SearchText;


        public CountriesViewModel(ICountriesView view, IMainViewModel mainViewModel) : base(view)
        {
            view.SetOwner(mainViewModel.View);
            Countries = new ObservableCollection<Country>(CountriesList.GetCountries());
        }

        public ObservableCollection<Country> Countries
        {
            get => _Countries;
            set
            {
                _Countries = value;
                OnPropertyChanged(nameof(Countries));
            }
        }

        public string WhichForm
        {
            get => _WhichForm;
            set
            {
                _WhichForm = value;
                OnPropertyChanged(nameof(WhichForm));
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
        /// Blank or whitespace search text gives the full list. Otherwise a country stays when Name
        /// or Iso contains the text in any case, and null values fail only their own test. The
        /// whole collection is replaced each time.
        /// </summary>
        private void UpdateCountriesList()
        {
            if (string.IsNullOrWhiteSpace(SearchText))
            {
                Countries = new ObservableCollection<Country>(CountriesList.GetCountries());
            }
            else
            {
                var filtered = CountriesList.GetCountries()
                    .Where(c => c.Name?.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                c.Iso?.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0)
                    .ToList();
                Countries = new ObservableCollection<Country>(filtered);
            }
        }

        /// <summary>
        /// A null dialog result becomes false.
        /// </summary>
        public bool Show(bool selfClose = false)
        {
            return (View as ICountriesView).ShowDialog(selfClose).GetValueOrDefault();
        }
        public void Close()
        {
            (View as ICountriesView).Close();
        }

        /// <summary>
        /// An unknown WhichForm changes no form, yet the dialog closes and the black loader is
        /// hidden all the same.
        /// </summary>
        public ICommand SelectCountry => new RelayCommand<Country>((country) =>
        {
            if (WhichForm == "Passport")
            {
                IoC.Get<IAddPassportViewModel>().Country = country.Name;
            }
            else if (WhichForm == "License")
            {
                IoC.Get<IAddDriverLicenseViewModel>().Country = country.Name;
            }
            else if (WhichForm == "Contact")
            {
                IoC.Get<IAddContactViewModel>().Country = country.Name;
            }
            Close();
            HideBlackLoader();
        });
    }
}

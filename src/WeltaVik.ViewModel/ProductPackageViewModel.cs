/*
 * Shows the subscription packages returned for the current user token and lets the user pick one
 * and open its purchase page. Loading starts from the constructor. On success the first package is
 * selected and SelectProduct fills Features from it, and later selections keep exactly one package
 * marked. OpenSubscribeLink reads the marked package, passes its plan id and the token through
 * EncDec.EncryptforLink, and launches the upgrade page with both in the query string. CloseForm
 * hands back to the home navigation.
 */
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces;
using WeltaVik.Common.Interfaces.IDataFetcher;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace WeltaVik.ViewModel
{
    public class ProductPackageViewModel : BaseViewModel, IProductPackageViewModel
    {
        private string _PageHeading;
        private ObservableCollection<ProductPackages> products;
        private ObservableCollection<ProductFeatures> features;
        /// <summary>
        /// GetProductPackages is started without being awaited, so the constructor returns at its
        /// first await and the lists fill in when it resumes.
        /// </summary>
        public ProductPackageViewModel(IProductPackageView view) : base(view) 
        {
            PageHeading = "Subscription Packages";
            GetProductPackages();
        }
        public string PageHeading
        {
            get { return _PageHeading; }
            set
            {
                _PageHeading = value;
                OnPropertyChanged("PageHeading");
            }
        }


        public ObservableCollection<ProductPackages> Products
        {
            get { return products; }
            set
            {
                products = value;
                OnPropertyChanged("Products");
            }
        }
        public ObservableCollection<ProductFeatures> Features
        {
            get { return features; }
            set
            {
                features = value;
                OnPropertyChanged("Features");
            }
        }
        /// <summary>
        /// An empty list shows a message and leaves Products unset. A null response, or a Status
        /// that is not true, shows an error using the response message or a fallback text. A 401
        /// message first sends the user back to login, and the error is still shown after that.
        /// </summary>
        public async Task GetProductPackages()
        {
            ShowLoader();
            ResponseRoot<List<ProductPackages>>  response = await IoC.Get<IVaultCRUD>().GetProductsPackage(Constants.UserToken);
            if (response?.Status == true)
            {
                if (response.Data.Count == 0)
                {
                    ShowMessageBox("Upgraded already!", "There is not any package, You are already in our upgraded package");
                    HideLoader();
                    return;
                }
                Products = new ObservableCollection<ProductPackages>();
                foreach (ProductPackages productRow in response?.Data)
                {
                    Products.Add(productRow);
                }
                // Preselects the first package and loads its features, so the feature list matches
                // the initial selection.
                Products[0].IsSelected = true;
                SelectProduct.Execute(Products[0]);
            }
            else
            {
                if (response?.Message == "HTTP Error: 401")
                {
                    GetToLogin401Error();
                }
                ShowErrorMessage("Failed", response?.Message ?? "Something went wrong. Please try again later.");
            }
            HideLoader();
        }
        /// <summary>
        /// Features are swapped first. Then every package's IsSelected is set by comparing it with
        /// == against the chosen one, and Products is raised again so bindings re-read the flags.
        /// </summary>
        public virtual ICommand SelectProduct
        {
            get => new RelayCommand<ProductPackages>((selectedProduct) =>
            {
                SetProductFeatures(selectedProduct);
                foreach (ProductPackages product in Products)
                {
                    product.IsSelected = product == selectedProduct;
                }
                OnPropertyChanged("Products");
            });
        }

        public virtual ICommand OpenSubscribeLink
        {
          
            // Only the first selected package is used; if none is selected, or none was loaded,
            // nothing is launched.
            // The token and the plan id are passed to EncryptforLink with the same second
            // argument.
            get => new RelayCommand(() =>
            {
                foreach(ProductPackages product in Products ?? new ObservableCollection<ProductPackages>())
                {

                if (product.IsSelected)
                    {
                        long plan_id = product.plan_id ;
                        string plan_enc = EncDec.EncryptforLink(plan_id.ToString(), 1995L);
                        string token_enc = EncDec.EncryptforLink(Constants.UserToken, 1995L);
                        ProcessHelper.Launch("https://weltavik.com" + "/account/upgrade-plans?token=" + token_enc + "&plan_id=" + plan_enc, "");
                        return;
                    }
                }

            });
        }
        /// <summary>
        /// Builds a new collection instead of clearing the old one, so the Features setter raises a
        /// change and the view rebinds.
        /// </summary>
        public void SetProductFeatures(ProductPackages product)
        {
          Features = new ObservableCollection<ProductFeatures>();
            foreach (var item in product.Features)
            {
                Features.Add(item);
            }
        }
        public ICommand CloseForm
        {
            // Returns through the home view model's TakeBack with no vault name or search text.
            get => new RelayCommand(() => IoC.Get<IHomeViewModel>().TakeBack(null));
        }
    }
}

/*
 * Code-behind that only loads a layout of two stacked scroll viewers and serves as the
 * IProductPackageView implementation.
 */
using WeltaVik.Common.Interfaces.IViews;
using System.Windows;
using System.Windows.Controls;

namespace WeltaVik.Views
{
    /// <summary>
    /// Interaction logic for ProductPackageView.xaml
    /// </summary>
    public partial class ProductPackageView : BaseUserControl, IProductPackageView
    {
        public ProductPackageView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Builds its control from markup that holds only an empty grid, and implements ISplashView with no
 * logic of its own.
 */
using WeltaVik.Common.Interfaces.IViews;

namespace WeltaVik.Views
{
    /// <summary>
    /// Interaction logic for splashview.xaml
    /// </summary>
    public partial class SplashView : BaseUserControl, ISplashView
    {
        public SplashView()
        {
            InitializeComponent();
        }
    }
}

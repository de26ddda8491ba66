using System.Windows;
using System.Windows.Controls;

namespace WeltaVik.ViewModel
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}

/*
 * A user control that holds the password length slider and a text block; the slider's
 * ValueChanged event goes to the handler here, which receives the old and new values as doubles.
 */
using WeltaVik.Common.Interfaces.IViews;
using System.Windows.Controls;

namespace WeltaVik.Views
{
    /// <summary>
    /// Interaction logic for GeneratePasswordView.xaml
    /// </summary>
    public partial class GeneratePasswordView : BaseUserControl, IGeneratePasswordView
    {
        public GeneratePasswordView()
        {
            InitializeComponent();
        }
        private void LengthSlider_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
        }

    }
}

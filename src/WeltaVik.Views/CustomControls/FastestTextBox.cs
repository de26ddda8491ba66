using System.Windows.Controls;

namespace WeltaVik.CustomControls
{
    /// <summary>
    /// The text box of the item forms.
    /// </summary>
    public class FastestTextBox : TextBox
    {
    }
}

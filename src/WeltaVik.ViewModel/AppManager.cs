/*
 * Finds the main window on every call through the main view model in IoC, whose View must be a WPF
 * Window.
 */
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces.IViewModels;
using System.Windows;

namespace WeltaVik.ViewModel
{
    /// <summary>
    /// Closes, minimizes and drags the main window.
    /// </summary>
    public static class AppManager
    {
        /// <summary>
        /// If View is not a Window, this gives null and the calls below throw a
        /// NullReferenceException.
        /// </summary>
        private static Window MainWindow => IoC.Get<IMainViewModel>().View as Window;

        public static void Close()
        {
            MainWindow.Close();
        }

        public static void Minimize()
        {
            MainWindow.WindowState = WindowState.Minimized;
        }

        public static void DragMove()
        {
            MainWindow.DragMove();
        }
    }
}

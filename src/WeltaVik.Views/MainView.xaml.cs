/*
 * Window that re-raises its Closing event as OnWindowClosing and accepts notification views,
 * calling CloseNotification for each non-null one.
 */
using WeltaVik.Common.Interfaces.IViews;
using System;
using System.ComponentModel;

namespace WeltaVik.Views
{
    /// <summary>
    /// Interaction logic for mainview.xaml
    /// </summary>
    public partial class MainView : BaseWindow, IMainView
    {
        public MainView()
        {
            InitializeComponent();
            // Passes along the same CancelEventArgs, so a subscriber that sets Cancel keeps the
            // window open.
            Closing += (sender, e) => this.OnWindowClosing?.Invoke(sender, e);
        }

        public event CancelEventHandler OnWindowClosing;

        public void ShowNotification(IView notificationView, Nullable<int> timeout = default)
        {
            if (notificationView is not null)
                this.CloseNotification();
        }

        public void CloseNotification()
        {
        }
    }
}

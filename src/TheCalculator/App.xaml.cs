/*
 * Starts the app by putting a MainPage into the current window when the window has no content yet,
 * then activating the window.
 */
using Windows.ApplicationModel.Activation;
using Windows.UI.Xaml;

namespace TheCalculator {
    sealed partial class App : Application {
        public App() {
            InitializeComponent();
        }

        protected override void OnLaunched(LaunchActivatedEventArgs e) {
            if(Window.Current.Content == null) {
                Window.Current.Content = new MainPage();
            }
            Window.Current.Activate();
        }
    }
}

/*
 * Page code-behind that only initializes the components declared in its XAML markup.
 */
using Windows.UI.Xaml.Controls;

namespace TheCalculator {
    public sealed partial class MainPage : Page {
        public MainPage() {
            InitializeComponent();
        }
    }
}

/*
 * Drives a CalculatorViewModel through the buttons declared in MainPage.xaml. Each space-separated
 * label in a test row selects its Button, whose Command binding is resolved on the view model by
 * reflection and run with the button's CommandParameter. The lone TextBlock's Text binding is then
 * checked against the expected display. Each row starts from a fresh view model.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using TheCalculator.ViewModels;
using Xunit;

namespace TheCalculator.Tests {
    // Plays MainPage.xaml's bindings on the view model, as the page does on Windows.
    public class MainPageTests {
        #region Private Members
        /// <summary>
        /// Parsed once from the test output directory and shared by every row, so MainPage.xaml
        /// must be copied there.
        /// </summary>
        private static readonly XElement[] _elements = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "MainPage.xaml")).Descendants().ToArray();

        // reads the view model property that an element's "{Binding Path}" attribute names
        private static object Bound(CalculatorViewModel viewModel, XElement element, string attribute) {
            // Accepts only the bare form, so "{Binding X}" yields "X"; any other text becomes the
            // property name given to GetProperty.
            string path = element.Attribute(attribute).Value.Replace("{Binding", string.Empty).TrimEnd('}').Trim();
            return typeof(CalculatorViewModel).GetProperty(path).GetValue(viewModel);
        }
        #endregion

        [Theory]
        [InlineData("1 2 3 4 5 6 7 8 9 0", "1234567890")]
        [InlineData("1 2 + 3 =", "15")]
        [InlineData("8 − 3 =", "5")]
        [InlineData("2 − 5 =", "-3")]
        [InlineData("4 × 5 =", "20")]
        [InlineData("8 ÷ 2 =", "4")]
        [InlineData("8 ÷ 0 =", "No Divide By Zero!")]
        [InlineData("8 ÷ 0 0 =", "No Divide By Zero!")]
        [InlineData("8 ÷ 0 = 7", "7")]
        [InlineData("1 + 2 C 3 =", "3")]
        [InlineData("2 + + 3 =", "5")]
        [InlineData("1 + 2 + 3 = + 4 =", "10")]
        public void PressingButtonsShowsResult(string presses, string shown) {
            var viewModel = new CalculatorViewModel();
            foreach(string label in presses.Split(' ')) {
                // Single requires exactly one Button whose Content equals the label.
                XElement button = _elements.Single(e => e.Name.LocalName == "Button" && (string)e.Attribute("Content") == label);
                ((ICommand)Bound(viewModel, button, "Command")).Execute((string)button.Attribute("CommandParameter"));
            }
            // This also requires exactly one TextBlock in the page.
            Assert.Equal(shown, Bound(viewModel, _elements.Single(e => e.Name.LocalName == "TextBlock"), "Text"));
        }
    }
}

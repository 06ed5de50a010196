/*
 * Holds the state behind a four-function calculator display: the typed entry, a cached left
 * operand and a pending operator. Button presses arrive as string parameters through two commands,
 * where digits are appended to CalcText and operator words drive CalcCommand. Each operator first
 * resolves any pending operation into the cache, then stores the current entry as the new left
 * operand and clears the entry. Dividing by zero puts a message in CalcText in place of a result
 * and leaves the operator pending, so the next key clears the message first.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace TheCalculator.ViewModels {
    public class CalculatorViewModel : INotifyPropertyChanged {
        #region Private Member Variables

        /// <summary>
        /// Left operand after an operator is chosen, replaced by the running result once
        /// ComputeEquals runs.
        /// </summary>
        private decimal _calcCache;
        /// <summary>
        /// Pending operator name, or null when none; ComputeEquals does nothing while it is null.
        /// </summary>
        private string _operation;
        /// <summary>
        /// Raised only by ComputeDivision after it shows the divide-by-zero message, and reset on
        /// the next assignment to CalcText.
        /// </summary>
        private bool _clearCalcTxt = false;
        private const string _ADD = "Add";
        private const string _SUBTRACT = "Subtract";
        private const string _MULTIPLY = "Multiply";
        private const string _DIVIDE = "Divide";

        private const string _cannotDivideByZero = "No Divide By Zero!";

        private string _calcText;

        private ICommand _commandButtonNumber;

        private ICommand _commandButtonCalc;
        #endregion

        #region Public Properties
        public string CalcText {
            get { return _calcText; }
            set {
                // The assigned value overwrites the cleared text anyway, so the visible effect is
                // that the flag is reset.
                if(_clearCalcTxt) {
                    _calcText = string.Empty;
                    _clearCalcTxt = false;
                }
                _calcText = value;
                OnPropertyChanged(nameof(CalcText));
            }
        }

        public ICommand CommandButtonNumber {
            // Created on first read and reused after that; each command parameter is passed on as
            // the string to append.
            get => _commandButtonNumber ?? (_commandButtonNumber = new Updater<string>(x => { UpdateCalcText(x); }));
            set => _commandButtonNumber = value;
        }

        public ICommand CommandButtonCalc {
            get => _commandButtonCalc ?? (_commandButtonCalc = new Updater<string>(x => { CalcCommand(x); }));
            set => _commandButtonCalc = value;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Example: entering 12, Add, 3, Add computes 12 + 3 = 15, shows "15", then SetAddition
        /// caches 15 and clears the entry for the next operand.
        /// </summary>
        public void CalcCommand(string calcType) {
            ClearDivideByZero();
            if(calcType != "Clear" && calcType != "Equals") {
                // an operator first completes the pending one, so chained operands are kept
                ComputeEquals();
                // A zero divisor leaves the message in CalcText and the old operator pending, so
                // the new operator is not stored.
                if(CalcText == _cannotDivideByZero) return;
            }
            switch(calcType) {
                case "Clear":
                    ClearCalcText();
                    ClearCalcCache();
                    break;
                case _ADD:
                    SetAddition();
                    break;
                case _SUBTRACT:
                    SetSubtraction();
                    break;
                case _MULTIPLY:
                    SetMultiplication();
                    break;
                case _DIVIDE:
                    SetDivision();
                    break;
                case "Equals":
                    ComputeEquals();
                    break;
            }
        }

        /// <summary>
        /// Any divide-by-zero message is cleared first, so the digit starts a fresh entry.
        /// </summary>
        public void UpdateCalcText(string text) {
            ClearDivideByZero();
            CalcText += text;
        }

        #endregion

        #region Private Methods
        private void ClearDivideByZero() {
            if(!string.IsNullOrEmpty(CalcText) && CalcText.Equals(_cannotDivideByZero)) {
                ClearCalcText();
            }
        }

        private void ClearCalcText() => CalcText = string.Empty;
        
        /// <summary>
        /// Folds the current entry into _calcCache using the pending operator, shows the result and
        /// clears the operator; with no entry or no operator it changes nothing.
        /// </summary>
        private void ComputeEquals() {
            if(string.IsNullOrEmpty(CalcText) || string.IsNullOrEmpty(_operation)) return;

            switch(_operation) {
                case _ADD:
                    ComputeAddition();
                    break;
                case _SUBTRACT:
                    ComputeSubtraction();
                    break;
                case _MULTIPLY:
                    ComputeMultiplication();
                    break;
                case _DIVIDE:
                    ComputeDivision();
                    break;
            }
            
            // The message stays on screen and _operation stays set, so the cached dividend
            // survives for a retry.
            if(CalcText.Equals(_cannotDivideByZero)) return;

            CalcText = _calcCache.ToString();
            _operation = null;
        }

        /// <summary>
        /// Needs a non-empty entry; otherwise the operator choice is ignored and nothing is cached.
        /// </summary>
        private void SetAddition() {
            if(string.IsNullOrEmpty(CalcText)) return;
            _calcCache = decimal.Parse(CalcText);
            _operation = _ADD;
            ClearCalcText();
        }

        private void ComputeAddition() {
            if(string.IsNullOrEmpty(CalcText)) return;
            _calcCache += decimal.Parse(CalcText);
        }

        private void SetSubtraction() {
            if(string.IsNullOrEmpty(CalcText)) return;
            _calcCache = decimal.Parse(CalcText);
            _operation = _SUBTRACT;
            ClearCalcText();
        }

        private void ComputeSubtraction() {
            if(string.IsNullOrEmpty(CalcText)) return;
            _calcCache -= decimal.Parse(CalcText);
        }

        private void SetMultiplication() {
            if(string.IsNullOrEmpty(CalcText)) return;
            _calcCache = decimal.Parse(CalcText);
            _operation = _MULTIPLY;
            ClearCalcText();
        }

        private void ComputeMultiplication() {
            if(string.IsNullOrEmpty(CalcText)) return;
            // Example: a cache of 4 and an entry of 2.5 give 10.
            _calcCache = decimal.Parse(CalcText) * _calcCache;
        }

        private void SetDivision() {
            if(string.IsNullOrEmpty(CalcText)) return;
            _calcCache = decimal.Parse(CalcText);
            _operation = _DIVIDE;
            ClearCalcText();
        }

        private void ComputeDivision() {
            if(string.IsNullOrEmpty(CalcText)) return;
            // The entry is parsed twice, once for the zero test and again for the division.
            if(decimal.Parse(CalcText) == 0) {
                CalcText = _cannotDivideByZero;
                _clearCalcTxt = true;
            }else {
                _calcCache /= decimal.Parse(CalcText);
            }
        }
        /// <summary>
        /// Resets to the start state, with a cache of 0 and no pending operator.
        /// </summary>
        private void ClearCalcCache() {
            _calcCache = 0;
            _operation = null;
        }
        #endregion

        #region PropertyChanged 
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Wraps an action as an ICommand that can always run; CanExecuteChanged is never raised
        /// here.
        /// </summary>
        public class Updater<T> : ICommand {
            private Action<T> _action;

            public event EventHandler CanExecuteChanged;

            public Updater(Action<T> action) {
                _action = action;
            }

            public bool CanExecute(object parameter) {
                return true;
            }

            public void Execute(object parameter) {
                // The parameter is cast to T, so a value of another type throws here.
                _action?.Invoke((T)parameter);
            }
        }
    }
}

/*
 * Backs the password generator page. Any change to the length, the readability mode or a
 * character-set toggle regenerates FinalPassword from a pool built out of the selected sets. The
 * mode setters and ValidateToggle keep the toggles consistent: they lock the last remaining set so
 * it cannot be switched off, and they force a letter set on where a mode needs one.
 * ChangePowerColor maps the length to a strength label and brushes. Characters are drawn with a
 * cryptographic generator and rejection sampling, so every pool character is equally likely.
 */
using WeltaVik.Common.Interfaces;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Interfaces.IViews;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Input;
using System.Windows.Media;

namespace WeltaVik.ViewModel
{
    public class GeneratePasswordViewModel : BaseViewModel, IGeneratePasswordViewModel
    {
        private int _PasswordLength;
        private string _PasswordLengthText;
        private string _FinalPassword;
        /// <summary>
        /// Holds "AllCharacters", "EasyToRead" or "EasyToSay"; GeneratePassword throws for any
        /// other value, including null.
        /// </summary>
        private string _PasswordMode;
        private bool _IsAllCharactersSelected;
        private bool _IsEasyToReadSelected;
        private bool _IsEasyToSaySelected;

        /// <summary>
        /// These flags decide whether each toggle can be clicked; the selection flags below decide
        /// what goes into the pool.
        /// </summary>
        private bool _NumEnabled;
        private bool _SymbEnabled;
        private bool _UppEnabled;
        private bool _LowEnabled;


        private bool _UpperCase;
        private bool _LowerCase;
        private bool _Numbers;
        private bool _Symbols;

        private Brush _PowerColor;
        private Brush _PowerTextColor;
        private string _PowerText;

        /// <summary>
        /// The order matters. Setting the length first runs GeneratePassword while the mode is
        /// still null and no set is selected, so it returns "" before reaching the switch that
        /// would throw on a null mode. Selecting all characters then fixes the mode. Turning
        /// UpperCase on leaves exactly one set, so ValidateToggle locks its toggle and an
        /// 18-character uppercase password is produced.
        /// </summary>
        public GeneratePasswordViewModel(IGeneratePasswordView view) : base(view)
        {
            this.PasswordLength = 18;
            this.IsAllCharactersSelected = true;
            this.UpperCase = true;
        }

        public int PasswordLength
        {
            get { return _PasswordLength; }
            set
            {
                _PasswordLength = value;
                PasswordLengthText = "Password length " + _PasswordLength + " characters";
                OnPropertyChanged("PasswordLength");

                // The strength indicator is refreshed on every length change; see ChangePowerColor
                // for which lengths move it.
                ChangePowerColor(value);

                FinalPassword = GeneratePassword();

            }
        }
        public string PasswordLengthText
        {
            get { return _PasswordLengthText; }
            set
            {
                _PasswordLengthText = value;
                OnPropertyChanged("PasswordLengthText");
            }
        }

        public string FinalPassword
        {
            get { return _FinalPassword; }
            set
            {
                _FinalPassword = value;
                OnPropertyChanged("FinalPassword");
            }
        }
        public string PasswordMode
        {
            get { return _PasswordMode; }
            set
            {
                _PasswordMode = value;
                OnPropertyChanged("PasswordMode");
            }
        }

        public bool IsAllCharactersSelected
        {
            get { return _IsAllCharactersSelected; }
            set
            {
                _IsAllCharactersSelected = value;
                OnPropertyChanged("IsAllCharactersSelected");
                // Only turning the option on reconfigures the mode and toggles; clearing it still
                // regenerates with the current mode.
                if (value)
                {
                    PasswordMode = "AllCharacters";
                    UppEnabled = true;
                    SymbEnabled = true;
                    NumEnabled = true;
                    LowEnabled = true;
                    // Runs after all toggles are re-enabled, so a single remaining set, if any, is
                    // locked again.
                    ValidateToggle();
                }
                FinalPassword = GeneratePassword();

            }
        }
        public bool IsEasyToReadSelected
        {
            get { return _IsEasyToReadSelected; }
            set
            {
                _IsEasyToReadSelected = value;
                OnPropertyChanged("IsEasyToReadSelected");
                if (value)
                {
                    PasswordMode = "EasyToRead";
                    // ValidateToggle runs while Symbols may still be on, and it can force
                    // UpperCase on when no letters or numbers remain; Symbols is then cleared
                    // through its setter, which validates and regenerates again. Example: with
                    // only Symbols on, switching here turns UpperCase on, then clears Symbols,
                    // leaving uppercase as the one locked set.
                    ValidateToggle();
                    Symbols = false;
                    SymbEnabled = false;
                    NumEnabled = true;
                }
                FinalPassword = GeneratePassword();
            }
        }
        public bool IsEasyToSaySelected
        {
            get { return _IsEasyToSaySelected; }
            set
            {
                _IsEasyToSaySelected = value;
                OnPropertyChanged("IsEasyToSaySelected");
                if (value)
                {
                    PasswordMode = "EasyToSay";
                    // Numbers and Symbols are cleared and locked because this mode's pool uses
                    // letters only; if no letter set is on, ValidateToggle turns UpperCase on
                    // first.
                    ValidateToggle();
                    Numbers = false;
                    Symbols = false;
                    SymbEnabled = false;
                    NumEnabled = false;
                }
                FinalPassword = GeneratePassword();

            }
        }

        public bool NumEnabled
        {
            get { return _NumEnabled; }
            set
            {
                _NumEnabled = value;
                OnPropertyChanged("NumEnabled");
            }
        }
        public bool SymbEnabled
        {
            get { return _SymbEnabled; }
            set
            {
                _SymbEnabled = value;
                OnPropertyChanged("SymbEnabled");
            }
        }
        public bool UppEnabled
        {
            get { return _UppEnabled; }
            set
            {
                _UppEnabled = value;
                OnPropertyChanged("UppEnabled");
            }
        }
        public bool LowEnabled
        {
            get { return _LowEnabled; }
            set
            {
                _LowEnabled = value;
                OnPropertyChanged("LowEnabled");
            }
        }


        public bool UpperCase
        {
            get { return _UpperCase; }
            set
            {
                _UpperCase = value;
                OnPropertyChanged("UpperCase");
                // Each set toggle revalidates before regenerating, so the enabled flags match the
                // selection the new password is built from.
                ValidateToggle();
                FinalPassword = GeneratePassword();
            }
        }
        public bool LowerCase
        {
            get { return _LowerCase; }
            set
            {
                _LowerCase = value;
                OnPropertyChanged("LowerCase");
                ValidateToggle();
                FinalPassword = GeneratePassword();
            }
        }
        public bool Numbers
        {
            get { return _Numbers; }
            set
            {
                _Numbers = value;
                OnPropertyChanged("Numbers");
                ValidateToggle();
                FinalPassword = GeneratePassword();
            }
        }
        public bool Symbols
        {
            get { return _Symbols; }
            set
            {
                _Symbols = value;
                OnPropertyChanged("Symbols");
                ValidateToggle();
                FinalPassword = GeneratePassword();
            }
        }

        public Brush PowerColor
        {
            get { return _PowerColor; }
            set
            {
                _PowerColor = value;
                OnPropertyChanged("PowerColor");
            }
        }
        public Brush PowerTextColor
        {
            get { return _PowerTextColor; }
            set
            {
                _PowerTextColor = value;
                OnPropertyChanged("PowerTextColor");
            }
        }
        public string PowerText
        {
            get { return _PowerText; }
            set
            {
                _PowerText = value;
                OnPropertyChanged("PowerText");
            }
        }

        /// <summary>
        /// Maps the length to a strength band: 18–25 Average, 26–40 Strong, 41–50 Very Strong, each
        /// with its own RGB. The background brush uses that colour at alpha 51 (20% opacity) and
        /// the text brush at full opacity. Lengths outside 18–50 leave the previous brushes and
        /// text unchanged.
        /// </summary>
        public void ChangePowerColor(int length)
        {
            if (length >= 18 && length <= 25)
            {
                this.PowerColor = new SolidColorBrush(Color.FromArgb(51, 151, 151, 151));
                this.PowerTextColor = new SolidColorBrush(Color.FromArgb(255, 151, 151, 151));
                this.PowerText = "Average";
            }
            else if (length >= 26 && length <= 40)
            {
                this.PowerColor = new SolidColorBrush(Color.FromArgb(51, 66, 135, 245));
                this.PowerTextColor = new SolidColorBrush(Color.FromArgb(255, 66, 135, 245));
                this.PowerText = "Strong";
            }
            else if (length >= 41 && length <= 50)
            {
                this.PowerColor = new SolidColorBrush(Color.FromArgb(51, 60, 136, 102));
                this.PowerTextColor = new SolidColorBrush(Color.FromArgb(255, 60, 136, 102));
                this.PowerText = "Very Strong";
            }

        }


        /// <summary>
        /// With exactly one set on, this disables that set's toggle so the last set cannot be
        /// unchecked; with two on, it enables all four toggles again, and with three or four it
        /// leaves the enabled flags alone. It also defaults a null mode to AllCharacters. For the
        /// readable and sayable modes it forces UpperCase on when no set valid for the mode is
        /// selected. That assignment re-enters this method through the UpperCase setter, which then
        /// finds the condition false and stops.
        /// </summary>
        public void ValidateToggle()
        {
            int checkedCount = new[] { UpperCase, LowerCase, Numbers, Symbols }.Count(val => val);

            if (checkedCount == 1)
            {
                if (UpperCase && !LowerCase && !Numbers && !Symbols)
                {
                    this.UppEnabled = false;
                }
                else if (LowerCase && !UpperCase && !Numbers && !Symbols)
                {
                    this.LowEnabled = false;
                }
                else if (Numbers && !LowerCase && !UpperCase && !Symbols)
                {
                    this.NumEnabled = false;
                }
                else if (Symbols && !LowerCase && !Numbers && !UpperCase)
                {
                    this.SymbEnabled = false;
                }
            }
            else if (checkedCount == 2)
            {
                this.UppEnabled = true;
                this.LowEnabled = true;
                this.NumEnabled = true;
                this.SymbEnabled = true;
            }

            if (this.PasswordMode == null)
            {
                this.PasswordMode = "AllCharacters";
            }

            if (this.PasswordMode == "EasyToRead" && !LowerCase && !Numbers && !UpperCase)
            {
                UpperCase = true;
                UppEnabled = false;
            }
            if (this.PasswordMode == "EasyToSay" && !LowerCase && !UpperCase)
            {
                UpperCase = true;
                UppEnabled = false;
            }


        }
        /// <summary>
        /// Returns "" when the length is not positive or no set is selected. Throws
        /// ArgumentException for an unknown or null mode, or when the selected sets add nothing in
        /// this mode, for example EasyToSay with only Numbers on.
        /// </summary>
        public string GeneratePassword()
        {
            int length = this.PasswordLength;
            bool uppercase = this.UpperCase;
            bool lowercase =this.LowerCase;
            bool numbers = this.Numbers;
            bool symbols = this.Symbols;
            string mode = this.PasswordMode;

            if (length <= 0 || !(uppercase || lowercase || numbers || symbols))
            {
                return "";
            }

            StringBuilder charPool = new StringBuilder();

            switch (mode)
            {
                case "AllCharacters":
                    if (uppercase)
                        charPool.Append("ABCDEFGHIJKLMNOPQRSTUVWXYZ");

                    if (lowercase)
                        charPool.Append("abcdefghijklmnopqrstuvwxyz");

                    if (numbers)
                        charPool.Append("0123456789");

                    if (symbols)
                        charPool.Append("!@#$%^&*()-_=+[{]}|;:'\",<.>/?");
                    break;

                // These pools leave out I, O, l, o, 0 and 1; the symbol set is the same as in
                // AllCharacters.
                case "EasyToRead":
                    
                    if (uppercase)
                        charPool.Append("ABCDEFGHJKLMNPQRSTUVWXYZ");

                    if (lowercase)
                        charPool.Append("abcdefghijkmnpqrstuvwxyz");

                    if (numbers)
                        charPool.Append("23456789");

                    if (symbols)
                        charPool.Append("!@#$%^&*()-_=+[{]}|;:'\",<.>/?");
                    break;

                // Only letters are used here; the Numbers and Symbols flags are ignored even when
                // set.
                case "EasyToSay":
                    if (uppercase)
                        charPool.Append("ABCDEFGHIJKLMNOPQRSTUVWXYZ");

                    if (lowercase)
                        charPool.Append("abcdefghijklmnopqrstuvwxyz");
                    break;

                default:
                    throw new ArgumentException("Invalid password generation mode selected.");
            }

            if (charPool.Length == 0)
            {
                throw new ArgumentException("No character set selected for password generation.");
            }

            // A new generator is created for each password and disposed once the string is built.
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                return new string(Enumerable.Range(0, length).Select(_ => charPool[NextIndex(random, charPool.Length)]).ToArray());
            }
        }

        /// <summary>
        /// Returns a uniform index in [0, max) by rejection sampling. limit is the largest multiple
        /// of max that fits in a uint, and draws at or above it are retried so the final modulo has
        /// no bias. Example: for max 62, uint.MaxValue % 62 = 3 and limit is 4294967292, so only
        /// the top 4 values are redrawn and each index covers 69273666 values. max must be
        /// positive.
        /// </summary>
        private static int NextIndex(RandomNumberGenerator random, int max)
        {
            byte[] buffer = new byte[4];
            uint limit = uint.MaxValue - (uint.MaxValue % (uint)max);
            uint value;
            do
            {
                random.GetBytes(buffer);
                value = BitConverter.ToUInt32(buffer, 0);
            } while (value >= limit);
            return (int)(value % (uint)max);
        }

        public ICommand CopyPassword
        {
            // The command parameter is ignored; the current FinalPassword is copied.
            get => new RelayCommand<string>((type) => System.Windows.Clipboard.SetText(this.FinalPassword));
        }

        public ICommand GenPassword
        {
            // Regenerates with the current settings without changing any of them.
            get => new RelayCommand(() => this.FinalPassword= GeneratePassword());
  
        }
    }
}

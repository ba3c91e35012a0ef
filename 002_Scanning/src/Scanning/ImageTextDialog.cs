/*
 * View model for a dialog that shows an image decoded from a byte array beside an editable text.
 * OK can run only while the text is non-empty. Ignore also closes with a true DialogResult but
 * sets WorkTask, so callers must read WorkTask to tell the two outcomes apart.
 */
using System;
using System.IO;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Scanning
{
    internal sealed class ImageTextDialog : DialogViewModel
    {
        private bool _hasAnyText;
        private ICommand _okCommand;
        private ICommand _ignoreCommand;
        private bool _ignored;
        private BitmapImage _image;
        private string _text;

        public ICommand OkCommand
        {
            get { return _okCommand; }
            private set { _okCommand = value; }
        }

        public ICommand IgnoreCommand
        {
            get { return _ignoreCommand; }
            private set { _ignoreCommand = value; }
        }

        public bool WorkTask
        {
            get { return _ignored; }
            private set { _ignored = value; }
        }

        public ImageTextDialog()
        {
            OkCommand = new RelayCommand(OnOk, new Predicate<object>(CanOk));
            IgnoreCommand = new RelayCommand(OnIgnore);
        }

        /// <summary>
        /// The local variable hides the field, so the field changes only through the Image setter.
        /// If decoding throws, the exception is swallowed and Image keeps its previous value.
        /// </summary>
        public void Initialize(byte[] imageBytes)
        {
            try
            {
                var _image = new BitmapImage();
                _image.BeginInit();
                _image.StreamSource = new MemoryStream(imageBytes);
                _image.EndInit();
                Image = _image;
            }
            catch (Exception)
            {
            }
        }

        public BitmapImage Image
        {
            get { return _image; }
            set { SetProperty(ref _image, value, StringTable.a(1283), null); }
        }

        public string Text
        {
            get { return _text; }
            // OnTextChanged is passed so that _hasAnyText, which CanOk returns, tracks the text;
            // null and empty both count as no text.
            set { SetProperty(ref _text, value, StringTable.a(3022), OnTextChanged); }
        }

        private void OnOk(object parameter)
        {
            DialogResult = true;
        }

        private bool CanOk(object parameter)
        {
            return _hasAnyText;
        }

        /// <summary>
        /// The flag is set before DialogResult, so it is already true when the dialog closes.
        /// </summary>
        private void OnIgnore(object parameter)
        {
            this.WorkTask = true;
            DialogResult = true;
        }

        private void OnTextChanged(string text)
        {
            _hasAnyText = !string.IsNullOrEmpty(text);
        }
    }
}

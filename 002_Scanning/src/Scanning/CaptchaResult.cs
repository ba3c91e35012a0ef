/*
 * Holds three values set once by the constructor and read-only afterwards: a nullable dialog
 * result, a confirmation flag and a text.
 */
namespace Scanning
{
    sealed class CaptchaResult
    {
        public bool? DialogResult { get; private set; }
        public bool Confirmed { get; private set; }
        public string Text { get; private set; }

        public CaptchaResult(bool? dialogResult, bool success, string text)
        {
            DialogResult = dialogResult;
            Confirmed = success;
            Text = text;
        }
    }
}

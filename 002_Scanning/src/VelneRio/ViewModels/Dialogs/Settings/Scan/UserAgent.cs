/*
 * Pairs a display name with two user-agent strings, one for HTTP requests and one for robots.
 * ToString returns the name, so controls that show an object's string form display it.
 */
namespace VelneRio.ViewModels.Dialogs.Settings.Scan
{
    internal sealed class UserAgent
    {
        private string _name;

        public string Text
        {
            get { return _name; }
            private set { _name = value; }
        }
        public UserAgent(string name, string httpRequestUserAgent, string robotsUserAgent)
        {
            Text = name;
            HTTPRequestUserAgent = httpRequestUserAgent;
            RobotsUserAgent = robotsUserAgent;
        }
        public string HTTPRequestUserAgent { get; set; }
        public string RobotsUserAgent { get; set; }
        public override string ToString()
        {
            return Text;
        }
    }
}

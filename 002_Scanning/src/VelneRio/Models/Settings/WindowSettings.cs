/*
 * Plain holder of window width, height, position and an integer state, with no validation.
 */
namespace VelneRio.Models.Settings
{
    class WindowSettings
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public int WindowState { get; set; }
    }
}

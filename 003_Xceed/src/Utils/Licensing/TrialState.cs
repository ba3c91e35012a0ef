/*
 * Three internal trial states; Welcome is zero, so it is the enum's default.
 */
namespace Xceed.Utils.Licensing
{
  internal enum TrialState
  {
    Welcome = 0,
    FirstTrial = 1,
    Trial = 2
  }
}

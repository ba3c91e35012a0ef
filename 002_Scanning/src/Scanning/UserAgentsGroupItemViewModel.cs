/*
 * Wraps a user agents group type as a titled item whose title is a resource string looked up by a
 * key formatted from the group type.
 */
using VelneRio.Models.Types;
using VelneRio.Properties;

namespace Scanning
{
  internal sealed class UserAgentsGroupItemViewModel : TitledItem<UserAgentsGroupType>
  {
    public UserAgentsGroupItemViewModel(UserAgentsGroupType groupType)
    {
      Item = groupType;
      Title = Resources.ResourceManager.GetString(string.Format(StringTable.a(10163), (object)groupType));
    }
  }
}

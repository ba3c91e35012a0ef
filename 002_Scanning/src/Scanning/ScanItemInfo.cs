/*
 * Holds one scan item's group flag, name, info and additional info, fixed by the constructor;
 * Errors stays publicly settable and is null until assigned.
 */
using System.Collections.Generic;

namespace Scanning
{
  internal sealed class ScanItemInfo
  {
    public bool IsGroup { get; private set; }
    public string Name { get; private set; }
    public string Info { get; private set; }
    public string AdditionInfo { get; private set; }
    public List<SettingDescriptor> Errors { get; set; }

    public ScanItemInfo(bool isGroup, string name, string info, string addInfo)
    {
      IsGroup = isGroup;
      Name = name;
      Info = info;
      AdditionInfo = addInfo;
    }
  }
}

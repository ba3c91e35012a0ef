/*
 * A tree node for a checkbox list of scan parameters and parameter groups, whose label and display
 * info come from resource strings. The tree is built by assigning Children lists, then calling
 * AttachChildren on the root so each child knows its parent. Checking a node pushes the value down
 * to its enabled children, and each change then makes the parent recompute its state from its
 * children, which climbs up to the root. A parent whose children disagree shows null, meaning
 * partly checked.
 */
using System.Collections.Generic;
using VelneRio.Models.Types;
using VelneRio.Properties;

namespace Scanning
{
    internal sealed class ParameterNode : ObservableViewModel
    {
        #region ' Parameters '

        private const string ParameterKeyFormat = "sss";
        private const string GroupKeyFormat = "sss";

        private ParameterNode _parent;
        /// <summary>
        /// True when the node was built from a group type; this picks which resource key is used.
        /// </summary>
        private bool _isGroup;

        #endregion // ' Parameters '

        #region ' Properties '

        public ParametersGroupType? GroupType { get; private set; }
        public ParameterType? Parameter { get; private set; }
        public string Text { get; private set; }
        public bool IsExpanded { get; private set; }
        public bool CheckBoxIsEnabled { get; private set; }

        #endregion // ' Properties ' 

        #region ' C-tors '

        private ParameterNode(ParametersGroupType? groupType, ParameterType? parameter,
            bool checkBoxIsEnabled, bool isExpanded)
        {
            // The public constructors always pass exactly one of the two values, so a null group
            // means a parameter node.
            _isGroup = groupType != null;

            GroupType = groupType;
            Parameter = parameter;

            Text = Resources.ResourceManager.GetString(_isGroup
                ? string.Format(GroupKeyFormat, GroupType)
                : string.Format(ParameterKeyFormat, Parameter));
            IsExpanded = isExpanded;
            CheckBoxIsEnabled = checkBoxIsEnabled;
        }

        public ParameterNode(ParametersGroupType type, bool checkBoxIsEnabled = true, bool isExpanded = true)
            : this(type, null, checkBoxIsEnabled, isExpanded)
        {
        }
        public ParameterNode(ParameterType parameter, bool checkBoxIsEnabled = true, bool isExpanded = true)
            : this(null, parameter, checkBoxIsEnabled, isExpanded)
        {
        }

        #endregion // ' C-tors '

        #region ' Methods '

        /// <summary>
        /// Must run after Children is assigned and before any check changes; without it _parent
        /// stays null and parents never update.
        /// </summary>
        public void AttachChildren()
        {
            if (Children == null)
                return;
            foreach (var child in Children)
            {
                child._parent = this;
                child.AttachChildren();
            }
        }

        #endregion // ' Methods '

        #region ' Properties '

        #region ' IsChecked '

        private bool? _isChecked;
        public bool? IsChecked
        {
            get { return _isChecked; }
            set { SetIsChecked(value, true); }
        }

        #endregion // ' IsChecked '

        #region ' Children '

        private List<ParameterNode> _children;
        public List<ParameterNode> Children
        {
            get { return _children; }
            set { _children = value; }
        }

        #endregion // ' Children '

        #endregion // ' Properties '

        #region ' Methods '

        /// <summary>
        /// Toggles the check state: false becomes true, while true and null both become false.
        /// Nodes with a disabled checkbox are left unchanged.
        /// </summary>
        public void RefreshCheckState()
        {
            if (!CheckBoxIsEnabled)
                return;

            const bool none = false;

            var current = IsChecked;
            if (current == none)
                IsChecked = true;
            else
                IsChecked = false;
        }

        /// <summary>
        /// Builds the display info from one resource key plus the "FilterLabel" and
        /// "FilterCategory_key" suffixes.
        /// </summary>
        public ScanItemInfo BuildDisplay()
        {
            var resources = Resources.ResourceManager;
            if (!_isGroup)
            {
                var resource = string.Format(ParameterKeyFormat, Parameter);
                return new ScanItemInfo(_isGroup, 
                    resources.GetString(resource), 
                    resources.GetString(resource + "FilterLabel"),
                    resources.GetString(resource + "FilterCategory_key"));
            }

            var groupResource = string.Format(GroupKeyFormat, GroupType);
            return new ScanItemInfo(_isGroup,
                resources.GetString(groupResource),
                resources.GetString(groupResource + "FilterLabel"),
                resources.GetString(groupResource + "FilterCategory_key"));
        }

        #endregion // ' Methods '

        #region ' Checkbox '

        private void SetIsChecked(bool? value, bool updateChildren, bool updateParent = true)
        {
            if (Equals(value, _isChecked))
                return;

            // A disabled node that is already checked keeps its checked state.
            if (!CheckBoxIsEnabled && _isChecked == true)
                return;

            SetProperty(ref _isChecked, value);

            // A null value is not pushed down, so moving a parent to partly checked leaves its
            // children as they are.
            if (updateChildren && _children != null && _isChecked.HasValue)
                foreach (var child in Children)
                {
                    if (!child.CheckBoxIsEnabled)
                        continue;
                    // updateParent is false here so the parent is not recomputed once per child;
                    // this node's own parent is updated once, after the loop.
                    child.SetIsChecked(_isChecked, true, false);
                }

            if (updateParent && _parent != null)
                _parent.VerifyCheckState();
        }

        /// <summary>
        /// Sets this node to the shared value of its children, or to null if any two differ. For
        /// example, true, true, false gives true after the first child, then null at the third. No
        /// children also gives null.
        /// </summary>
        private void VerifyCheckState()
        {
            bool? state = null;
            for (var i = 0; i < Children.Count; i++)
            {
                var current = Children[i].IsChecked;
                if (i == 0)
                {
                    state = current;
                }
                else if (!Equals(state, current))
                {
                    state = null;
                    break;
                }
            }
            // Children are not updated here, but updateParent keeps its default of true, so the
            // change climbs to the next ancestor.
            SetIsChecked(state, false);
        }

        #endregion // ' Checkbox '
    }
}

/*
 * Builds the nodes of the overview tree: root and section nodes plus value nodes, each with a
 * localized or literal label, a count, an optional percentage and a child collection. Children are
 * attached through AddChild, which sets the child's Parent and, for a section, makes its Count the
 * number of children. Each child collection's default WPF view is sorted by Order and then by
 * Text, so bound trees list children in that order. Collection creation, text lookup and child
 * insertion go through RunOnUiThread.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using Scanning;
using VelneRio.Properties;
using VelneRio.ViewModels.Windows.OverviewPanel.Types;

namespace VelneRio.ViewModels.Windows.OverviewPanel
{
    internal sealed class OverviewItem : ObservableViewModel
    {
        private string _text;
        private string _info;
        private int _count;
        private float _percent;
        private bool _showPercent;
        private ObservableCollection<OverviewItem> _children;

        public Enum ValueType { get; private set; }
        public string ValueText { get; private set; }
        public OverviewItem Parent { get; private set; }
        public OverviewItemType ItemType { get; private set; }
        public int Order { get; private set; }
        public bool IsSpecialValue { get; private set; }
        public bool IsExpanded { get; private set; }
        public Thickness Margin { get; private set; }


        /// <summary>
        /// Non-section items start at Count 1, while sections take their count from their children.
        /// Root and section items get a 7-unit bottom margin to space them apart.
        /// </summary>
        private OverviewItem(OverviewItemType itemType, Enum valueType, string valueText, int order, bool isSpecialValue, bool isExpanded)
        {
            ValueType = valueType;
            ValueText = valueText;
            ItemType = itemType;
            Order = order;
            IsSpecialValue = isSpecialValue;
            IsExpanded = isExpanded;

            RunOnUiThread(() =>
            {
                Children = SetSorting(new ObservableCollection<OverviewItem>());
                ApplyText();
            });

            if (itemType != OverviewItemType.Section)
                Count = 1;
            if (itemType == OverviewItemType.Root || itemType == OverviewItemType.Section)
                Margin = new Thickness(0, 0, 0, 7);
        }

	    public OverviewItem(OverviewItemType itemType, Enum valueType, int order = 0, bool isSpecialValue = false, bool isExpanded = true)
            : this(itemType, valueType, string.Empty, order, isSpecialValue, isExpanded) { }

	    /// <summary>
	    /// Creates a Value item with no ValueType, so ApplyText shows valueText as it is.
	    /// </summary>
	    public OverviewItem(string valueText, int order = 0, bool isExpanded = false)
            : this(OverviewItemType.Value, null, valueText, order, false, isExpanded) { }

        public string Text
        {
            get { return _text; }
            private set { SetProperty(ref _text, value); }
        }
        public string Info
        {
            get { return _info; }
            private set { SetProperty(ref _info, value); }
        }
        public int Count
        {
            get { return _count; }
            set { SetProperty(ref _count, value); }
        }
        public float Percent
        {
            get { return _percent; }
            set { SetProperty(ref _percent, value); }
        }
        public bool ShowPercent
        {
            get { return _showPercent; }
            set { SetProperty(ref _showPercent, value); }
        }
        public ObservableCollection<OverviewItem> Children
        {
            get { return _children; }
            private set { SetProperty(ref _children, value); }
        }
        

        public void AddChild(OverviewItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            item.Parent = this;
            RunOnUiThread(() =>
            {
                Children.Add(item);
            });
            ApplyChildrenCount();
        }

        public void ApplyText()
        {
            // Root and section items are always labelled from resources and so need a ValueType.
            // Value items fall back to the literal ValueText when ValueType is null.
            if (ItemType == OverviewItemType.Root || ItemType == OverviewItemType.Section)
            {
                SetText();
                return;
            }

            if (ValueType != null)
                SetText();
            else
                Text = ValueText;
        }
        

        private void SetText()
        {
            if (ValueType == null)
                throw new ArgumentNullException();

            // For a Section item whose ValueType formats as Links, the keys are
            // SEOOverviewPanel_Section_Enum_Links and the same key with _Info appended.
            var resourceName = "SEOOverviewPanel_{0}_Enum_{1}".FormatString(ItemType, ValueType);
            Text = Resources.ResourceManager.GetStringOrDefault(resourceName);
            Info = Resources.ResourceManager.GetStringOrDefault(resourceName + "_Info");
        }
        private void ApplyChildrenCount()
        {
            // Only sections mirror the child count; a value item that has children keeps its own
            // Count.
            if (ItemType == OverviewItemType.Section)
            {
                Count = Children.Count;
            }
        }


	    private ObservableCollection<OverviewItem> SetSorting(ObservableCollection<OverviewItem> items)
	    {
            if (items == null)
                throw new ArgumentNullException("items");

	        // GetDefaultView returns the shared view that WPF binds to for this collection, so the
	        // sorts added here apply wherever it is shown. The collection itself is not reordered.
	        var collection = (ListCollectionView) CollectionViewSource.GetDefaultView(items);
            collection.SortDescriptions.Add(new SortDescription("Order", ListSortDirection.Ascending));
            collection.SortDescriptions.Add(new SortDescription("Text", ListSortDirection.Ascending));

            return items;
	    }
    }
}

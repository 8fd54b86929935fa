// Stand-in for the Telerik WPF controls that Std uses (commercial, not served): plain subclasses of the WPF controls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using Telerik.Windows.Controls.GridView;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.GridView")]

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// In this stub it is an empty subclass of TextBox that adds no watermark. Telerik's
    /// RadWatermarkTextBox shows its WatermarkContent while the box is empty.
    /// </summary>
    public class RadWatermarkTextBox : TextBox
    {
    }

    public class RadButton : Button
    {
    }

    /// <summary>
    /// A button with an arrow part that opens <see cref="DropDownContent"/> in a popup.
    /// </summary>
    public class RadSplitButton : ContentControl
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command", typeof(ICommand), typeof(RadSplitButton));

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
            "CommandParameter", typeof(object), typeof(RadSplitButton));

        public static readonly DependencyProperty DropDownContentProperty = DependencyProperty.Register(
            "DropDownContent", typeof(object), typeof(RadSplitButton));

        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            "IsOpen", typeof(bool), typeof(RadSplitButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public RadSplitButton()
        {
            Template = CreateTemplate();
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((sender, args) =>
            {
                if (!(args.OriginalSource is ToggleButton))
                {
                    IsOpen = false;
                }
            }));
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public object DropDownContent
        {
            get => GetValue(DropDownContentProperty);
            set => SetValue(DropDownContentProperty, value);
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        private static ControlTemplate CreateTemplate()
        {
            var panel = new FrameworkElementFactory(typeof(DockPanel));

            var arrow = new FrameworkElementFactory(typeof(ToggleButton));
            arrow.SetValue(DockPanel.DockProperty, Dock.Right);
            arrow.SetValue(ContentControl.ContentProperty, "\u25BE");
            arrow.SetBinding(ToggleButton.IsCheckedProperty, CreateBinding(IsOpenProperty));
            panel.AppendChild(arrow);

            var popup = new FrameworkElementFactory(typeof(Popup));
            popup.SetValue(Popup.StaysOpenProperty, false);
            popup.SetValue(Popup.PlacementProperty, PlacementMode.Bottom);
            popup.SetBinding(Popup.IsOpenProperty, CreateBinding(IsOpenProperty));
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, SystemColors.ControlBrush);
            border.SetValue(Border.BorderBrushProperty, SystemColors.ActiveBorderBrush);
            border.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            var dropDown = new FrameworkElementFactory(typeof(ContentPresenter));
            dropDown.SetBinding(ContentPresenter.ContentProperty, CreateBinding(DropDownContentProperty));
            border.AppendChild(dropDown);
            popup.AppendChild(border);
            panel.AppendChild(popup);

            var button = new FrameworkElementFactory(typeof(Button));
            button.SetBinding(ContentControl.ContentProperty, CreateBinding(ContentProperty));
            button.SetBinding(ButtonBase.CommandProperty, CreateBinding(CommandProperty));
            button.SetBinding(ButtonBase.CommandParameterProperty, CreateBinding(CommandParameterProperty));
            panel.AppendChild(button);

            return new ControlTemplate(typeof(RadSplitButton)) { VisualTree = panel };
        }

        private static Binding CreateBinding(DependencyProperty property)
        {
            return new Binding(property.Name) { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay };
        }
    }

    /// <summary>
    /// A data grid whose rows expand to show their hierarchy (the row details template); raises <see cref="RowIsExpandedChanged"/>
    /// before the expanded row shows its details.
    /// </summary>
    public class RadGridView : DataGrid
    {
        public static readonly RoutedEvent RowIsExpandedChangedEvent = EventManager.RegisterRoutedEvent(
            "RowIsExpandedChanged", RoutingStrategy.Bubble, typeof(System.EventHandler<RowEventArgs>), typeof(RadGridView));

        public RadGridView()
        {
            // This stub turns off automatic column generation, so the grid shows only the columns
            // that are declared. Telerik's RadGridView generates columns from the items by
            // default.
            AutoGenerateColumns = false;
            CanUserAddRows = false;
            RowDetailsVisibilityMode = DataGridRowDetailsVisibilityMode.Collapsed;
        }

        public event System.EventHandler<RowEventArgs> RowIsExpandedChanged
        {
            add => AddHandler(RowIsExpandedChangedEvent, value);
            remove => RemoveHandler(RowIsExpandedChangedEvent, value);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new GridViewRow();
        }

        internal void OnRowIsExpandedChanged(GridViewRow row)
        {
            RaiseEvent(new RowEventArgs(RowIsExpandedChangedEvent, row));
        }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    public class GridViewRowItem : DataGridRow
    {
        public static readonly DependencyProperty HasHierarchyProperty = DependencyProperty.Register(
            "HasHierarchy", typeof(bool), typeof(GridViewRowItem), new PropertyMetadata(true));

        public bool HasHierarchy
        {
            get => (bool)GetValue(HasHierarchyProperty);
            set => SetValue(HasHierarchyProperty, value);
        }
    }

    public class GridViewRow : GridViewRowItem
    {
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
            "IsExpanded", typeof(bool), typeof(GridViewRow), new PropertyMetadata(false, OnIsExpandedChanged));

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        private static void OnIsExpandedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var row = (GridViewRow)sender;
            var grid = ItemsControl.ItemsControlFromItemContainer(row) as RadGridView;
            grid?.OnRowIsExpandedChanged(row);
            row.DetailsVisibility = row.IsExpanded && row.HasHierarchy ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    public class RowEventArgs : RoutedEventArgs
    {
        public RowEventArgs(RoutedEvent routedEvent, GridViewRowItem row)
            : base(routedEvent, row)
        {
            Row = row;
        }

        public GridViewRowItem Row { get; }
    }
}

/*
 * Code-behind for a WPF path picker control. It exposes two browse commands and a path string as
 * dependency properties so a parent view can bind them. The CLR wrappers only forward to GetValue
 * and SetValue.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Qualelio.Client.BatchProcess.Std.Views
{
    public partial class PathSelectControl
    {
        /// <summary>
        /// Each registered name must match its wrapper property for XAML to find it. The defaults
        /// are null, so the buttons have no command until the parent binds one.
        /// </summary>
        public static readonly DependencyProperty QualelioPathCommandProperty = DependencyProperty.Register(
            "QualelioPathCommand",
            typeof(ICommand),
            typeof(PathSelectControl),
            new PropertyMetadata(default(ICommand)));

        public static readonly DependencyProperty LocalDiskPathCommandProperty = DependencyProperty.Register(
            "LocalDiskPathCommand",
            typeof(ICommand),
            typeof(PathSelectControl),
            new PropertyMetadata(default(ICommand)));

        /// <summary>
        /// WPF bindings read and write this property directly through the dependency property
        /// system and skip the Path wrapper, so logic added to the wrapper would not run for bound
        /// updates.
        /// </summary>
        public static readonly DependencyProperty PathProperty = DependencyProperty.Register(
            "Path",
            typeof(string),
            typeof(PathSelectControl),
            new PropertyMetadata(default(string)));

        public PathSelectControl()
        {
            // This loads the control's XAML, and it must run before any named element of the
            // control is used.
            InitializeComponent();
        }

        public ICommand QualelioPathCommand
        {
            get => (ICommand)GetValue(QualelioPathCommandProperty);
            set => SetValue(QualelioPathCommandProperty, value);
        }

        public ICommand LocalDiskPathCommand
        {
            get => (ICommand)GetValue(LocalDiskPathCommandProperty);
            set => SetValue(LocalDiskPathCommandProperty, value);
        }

        public string Path
        {
            get => (string)GetValue(PathProperty);
            set => SetValue(PathProperty, value);
        }
    }
}

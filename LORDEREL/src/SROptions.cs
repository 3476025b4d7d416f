/*
 * Options container for SRDebugger: a single instance is created when the game starts and
 * registered with the debugger's options registry. OnPropertyChanged notifies both the SRDebugger
 * event and the standard INotifyPropertyChanged event. The nested attributes only forward to their
 * SRDebugger and ComponentModel bases, so options here can use the short names.
 */
using System;
using System.ComponentModel;
using JetBrains.Annotations;
using SRDebugger;
using SRDebugger.Internal;
using BRARODEX.Service;
using UnityEngine;
using UnityEngine.Scripting;

[Preserve]
public class SROptions : INotifyPropertyChanged
{
    /// <summary>
    /// Set once by OnStartup; Current is null before that runs.
    /// </summary>
    private static SROptions _current;
    public static SROptions Current { get { return _current; } }

    public event SROptionsPropertyChanged PropertyChanged;

    private event PropertyChangedEventHandler InterfacePropertyChangedEventHandler;

    /// <summary>
    /// The interface event is implemented explicitly over a private event, so interface subscribers
    /// and PropertyChanged subscribers form two separate lists.
    /// </summary>
    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
        add { InterfacePropertyChangedEventHandler += value; }
        remove { InterfacePropertyChangedEventHandler -= value; }
    }

    [NotifyPropertyChangedInvocator]
    public void OnPropertyChanged(string propertyName)
    {
        // Each event is raised only when it has subscribers; the interface one gets a standard
        // PropertyChangedEventArgs built from the name.
        if (PropertyChanged != null)
            PropertyChanged(this, propertyName);

        if (InterfacePropertyChangedEventHandler != null)
            InterfacePropertyChangedEventHandler(this, new PropertyChangedEventArgs(propertyName));
    }

    #region Boilerplate

    /// <summary>
    /// Sorts an option with a higher priority above those with a lower priority.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class SortAttribute : SRDebugger.SortAttribute
    {
        public SortAttribute(int priority) : base(priority)
        {
        }
    }

    /// <summary>
    /// Specify the increment to use when editing this option with the SRDebugger integer picker.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IncrementAttribute : SRDebugger.IncrementAttribute
    {
        public IncrementAttribute(double increment) : base(increment)
        {
        }
    }

    /// <summary>
    /// Customizes the display name used for this option
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class DisplayNameAttribute : System.ComponentModel.DisplayNameAttribute
    {
        public DisplayNameAttribute(string displayName) : base(displayName)
        {
        }
    }

    /// <summary>
    /// Number range for a number option.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NumberRangeAttribute : SRDebugger.NumberRangeAttribute
    {
        public NumberRangeAttribute(double min, double max) : base(min, max)
        {
        }
    }

    /// <summary>
    /// With no argument, Unity runs this once after the first scene loads, so options are not
    /// registered before then.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    public static void OnStartup()
    {
        _current = new SROptions();

        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(Current);
    }

    #endregion
}

using System;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine.Scripting;

#if UNITY_5_3_OR_NEWER
using UnityEngine;
#endif

/// <summary>
/// Encapsulates a collection of Options that can be changed within a container class
/// </summary>
[Preserve]
public partial class SROptions : INotifyPropertyChanged
{
    /// <summary>
    /// Gets an instance of the Options container
    /// </summary>
    public static SROptions Current
    {
        get { return _current; }
    }

#if UNITY_5_3_OR_NEWER
    /// <summary>
    /// Do not call, used internally for initialization
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    public static void OnStartup()
    {
        if (_current != null)
        {
            return;
        }

        var settings = SRDebugger.Settings.Instance;

        if (settings == null)
        {
            return;
        }

        if (settings.EnableSROptions)
        {
            _current = new SROptions();
        }
    }
#endif

    [field: NonSerialized]
    public event SROptionsPropertyChanged PropertyChanged;
    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { } remove { } }

    /// <summary>
    /// Raise change notification for a property
    /// </summary>
    /// <param name="propertyName"></param>
    public void OnPropertyChanged(string propertyName)
    {
        SROptionsPropertyChanged handler = PropertyChanged;

        if (handler != null) 
		{
			handler(this, propertyName);
		}
    }
}

public delegate void SROptionsPropertyChanged(object sender, string propertyName);

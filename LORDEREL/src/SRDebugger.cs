/*
 * Declares a global delegate type that reports a changed property by its name.
 */
using UnityEngine;
using SRDebugger;
using SRDebugger.Internal;
using SRDebugger.Services;
using SRDebugger.Services.Implementation;
using BRARODEX;

public delegate void SROptionsPropertyChanged(object sender, string propertyName);

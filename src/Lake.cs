using System;
using UnityEngine;

/// <summary>
/// Lake finish: Execute does nothing, so onEnd is never raised here.
/// </summary>
public class Lake : MonoBehaviour, IFinish {

    public event EventHandler onEnd;

    public void RemoveEvents() {
        onEnd = null;
    }

    public void Execute() {
    }
}

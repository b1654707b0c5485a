using System;
using UnityEngine;

/// <summary>
/// Lake finish: there is no death scene, so Execute raises onEnd at once.
/// </summary>
public class Lake : MonoBehaviour, IFinish {

    public event EventHandler onEnd;

    public void RemoveEvents() {
        onEnd = null;
    }

    public void Execute() {
        if (onEnd != null) {
            onEnd(null, null);
        }
    }
}

using System;

/// <summary>
/// A level's death scene: Execute plays it and raises onEnd when the score window may open.
/// </summary>
public interface IFinish {
    event EventHandler onEnd;

    void Execute();

    void RemoveEvents();
}

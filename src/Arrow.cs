/// <summary>
/// Four directions, left, right, up and down, numbered 0 to 3 in that order.
/// </summary>
public enum Arrow {
    Left,
    Right,
    Up,
    Down
}

public class View {
    /// <summary>
    /// The windows that ViewDelegate can show.
    /// </summary>
    public enum Window {
        Alert,
        Confirm,
        Score
    }
}

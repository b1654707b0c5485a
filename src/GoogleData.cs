/// <summary>
/// One cell of the localisation sheet.
/// </summary>
[System.Serializable]
public class GoogleData {
    public string value;
    public int column;
    public int row;
}

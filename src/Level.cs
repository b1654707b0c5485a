/// <summary>
/// The locations; each name is also its scene's name. None is what an unsaved "cLevel" reads as.
/// </summary>
public enum Level {
    None = 0,
    Construction,
    Sawmill,
    Autodump,
    Backstreet,
    Gym,
    Lake
}

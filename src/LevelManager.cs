/*
 * Singleton that loads levels additively by enum name and unloads the previous level first. It
 * stores the current level in PlayerPrefs under cLevel, so Awake restores it on the next run.
 */
using UnityEngine;
using System.Collections;

public sealed class LevelManager : MonoBehaviour {

    private static LevelManager instance;
    public static LevelManager Instance {
        get {
            return instance;
        }
    }

    private Level _currentLevel;
    public Level CurrentLevel {
        get {
            return _currentLevel;
        }
    }

    private LevelManager() {
    }

    private void Awake() {
        instance = this;
        _currentLevel = (Level)PlayerPrefs.GetInt("cLevel");
    }

    public void Load(Level level, System.Action callback = null) {
        // When the current level is None, the requested level is ignored and Construction loads
        // instead.
        if (_currentLevel != Level.None) {
            Application.UnloadLevel(_currentLevel.ToString());
        } else {
            level = Level.Construction;
        }

        StartCoroutine(LoadLevelAsync(level.ToString(), callback));
        // The current level is updated and saved at once, before the async load completes.
        _currentLevel = level;
        PlayerPrefs.SetInt("cLevel", (int)_currentLevel);
    }

    IEnumerator LoadLevelAsync(string levelName, System.Action callback) {
        AsyncOperation async = Application.LoadLevelAdditiveAsync(levelName);
        yield return async;
        if (callback != null) {
            callback();
        }
    }
}

using UnityEngine;

public class FrameworkBridge : MonoBehaviour
{
    #region Handler Callbacks Declarations
    private static GameLoadedHandler gameLoadedCallback = null;
    private static GameSavedHandler gameSavedCallback = null;
    #endregion
    #region Handler Function Declarations
    public delegate void GameLoadedHandler(string gameData, string errorString);
    public delegate void GameSavedHandler(bool success, string errorString);
    #endregion

    public static void saveGame(string dictionaryString, GameSavedHandler callback)
    {
        gameSavedCallback = callback;
    }

    public static void loadGame(GameLoadedHandler callback)
    {
        gameLoadedCallback = callback;
    }

    public static void initializeDelegate()
    {

    }
}

/*
 * Bridges save and load requests from managed code to native functions and routes their results
 * back through static handlers. Each request stores its caller's callback in a static field, and
 * the native side reports back through handlers registered by initializeDelegate.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class FrameworkBridge : MonoBehaviour
{
    #region Handler Callbacks Declarations
    /// <summary>
    /// Only one pending callback per operation is kept, so starting a second save or load before
    /// the first reports replaces the earlier caller's callback.
    /// </summary>
    private static GameLoadedHandler gameLoadedCallback = null;
    private static GameSavedHandler gameSavedCallback = null;
    #endregion
    #region Handler Function Declarations
    public delegate void GameLoadedHandler(string gameData, string errorString);
    public delegate void GameSavedHandler(bool success, string errorString);
    #endregion
    #region Native Framework Functions
    [DllImport("__Internal")] private static extern void _initializeDelegate(GameLoadedHandler loaded, GameSavedHandler saved);
    [DllImport("__Internal")] private static extern void _saveGame(string dictionaryString);
    [DllImport("__Internal")] private static extern void _loadGame();

    // Kept referenced, so the framework's function pointers outlive initializeDelegate.
    private static readonly GameLoadedHandler gameLoadedHandler = onGameLoaded;
    private static readonly GameSavedHandler gameSavedHandler = onGameSaved;

    /// <summary>
    /// The attribute lets ahead-of-time compiled builds call this static method from native code.
    /// </summary>
    [AOT.MonoPInvokeCallback(typeof(GameLoadedHandler))]
    private static void onGameLoaded(string gameData, string errorString)
    {
        // If no callback is registered, the native result is silently dropped.
        if (gameLoadedCallback != null) gameLoadedCallback(gameData, errorString);
    }

    [AOT.MonoPInvokeCallback(typeof(GameSavedHandler))]
    private static void onGameSaved(bool success, string errorString)
    {
        if (gameSavedCallback != null) gameSavedCallback(success, errorString);
    }
    #endregion

    public static void saveGame(string dictionaryString, GameSavedHandler callback)
    {
        // The callback is stored before the native call, so a reply that arrives during _saveGame
        // still finds it.
        gameSavedCallback = callback;
        _saveGame(dictionaryString);
    }

    public static void loadGame(GameLoadedHandler callback)
    {
        gameLoadedCallback = callback;
        _loadGame();
    }

    /// <summary>
    /// Results reach the stored callbacks only through the handlers passed here.
    /// </summary>
    public static void initializeDelegate()
    {
        _initializeDelegate(gameLoadedHandler, gameSavedHandler);
    }
}

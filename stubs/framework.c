/*
 * Stand-in for the native framework the game is embedded in, behind FrameworkBridge's
 * [DllImport("__Internal")] calls. It keeps the saved game-data string in memory and answers
 * through the two handlers that initializeDelegate hands it: a save with gameSaved(true, NULL), a
 * load with gameLoaded(data, NULL), or gameLoaded(NULL, error) when nothing was saved.
 */
#include <stdlib.h>
#include <string.h>

typedef void (*GameLoadedHandler)(const char *gameData, const char *errorString);
typedef void (*GameSavedHandler)(int success, const char *errorString);

static GameLoadedHandler loaded;
static GameSavedHandler saved;
static char *data;

void _initializeDelegate(GameLoadedHandler onLoaded, GameSavedHandler onSaved)
{
    loaded = onLoaded;
    saved = onSaved;
}

void _saveGame(const char *dictionaryString)
{
    free(data);
    data = strdup(dictionaryString ? dictionaryString : "");
    if (saved)
        saved(1, NULL);
}

void _loadGame(void)
{
    if (!loaded)
        return;
    if (data)
        loaded(data, NULL);
    else
        loaded(NULL, "no saved game");
}

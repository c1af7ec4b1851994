/*
 * Checks the save bridge: a load before any save reports an error and null data, a save then
 * succeeds, and a later load returns the saved string unchanged.
 */
using Xunit;

public class FrameworkBridgeTests
{
    [Fact]
    public void LoadBeforeSaveIsAnErrorThenSaveSucceedsAndLoadAnswersTheSavedString()
    {
        string data = "unset", error = null;
        bool? saved = null;
        FrameworkBridge.initializeDelegate();

        FrameworkBridge.loadGame((d, e) => { data = d; error = e; });
        Assert.Null(data);
        Assert.NotNull(error);

        // The saved JSON holds non-ASCII text, so the round trip must keep those characters
        // unchanged.
        FrameworkBridge.saveGame("{\"gold\":120,\"name\":\"행성\"}", (ok, e) => { saved = ok; error = e; });
        Assert.True(saved);
        Assert.Null(error);

        FrameworkBridge.loadGame((d, e) => { data = d; error = e; });
        Assert.Equal("{\"gold\":120,\"name\":\"행성\"}", data);
        Assert.Null(error);
    }
}

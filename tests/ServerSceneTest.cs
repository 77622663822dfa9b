// A scene with the game server stand-in running on a free port; the request layer's setting
// (AppConfig.SERVER_URL) points at it.
public abstract class ServerSceneTest : SceneTest
{
    protected readonly GameServer server = new GameServer();

    protected ServerSceneTest()
    {
        server.Start();
        AppConfig.SERVER_URL = server.Url;
    }

    public override void Dispose()
    {
        server.Stop();
        base.Dispose();
    }
}

// Stand-in for the NativeX ad SDK: the per-platform settings given to NativeXCore.initialization.
public class NativeXAndroid
{
    public int AppId { get; private set; }
    public string PublisherUserId { get; private set; }

    public NativeXAndroid(int appId, string publisherUserId)
    {
        AppId = appId;
        PublisherUserId = publisherUserId;
    }
}

public class NativeXiOS
{
    public int AppId { get; private set; }
    public string AppName { get; private set; }

    public NativeXiOS(int appId, string appName)
    {
        AppId = appId;
        AppName = appName;
    }
}

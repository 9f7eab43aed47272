// Stand-in for the NativeX ad SDK: ad placement names. A string-valued enum: converts to and from
// string, so it can be compared with == against a placement string.
public sealed class NativeXAdPlacement
{
    public static readonly NativeXAdPlacement GAMELAUNCH = new NativeXAdPlacement("Game Launch");
    public static readonly NativeXAdPlacement MAINMENU = new NativeXAdPlacement("Main Menu");
    public static readonly NativeXAdPlacement LEVELFAILED = new NativeXAdPlacement("Level Failed");
    public static readonly NativeXAdPlacement STOREOPEN = new NativeXAdPlacement("Store Open");
    public static readonly NativeXAdPlacement PLAYERGENERATED = new NativeXAdPlacement("Player Generated Event");

    private readonly string mName;

    private NativeXAdPlacement(string name)
    {
        mName = name;
    }

    public static implicit operator string(NativeXAdPlacement placement)
    {
        return placement == null ? null : placement.mName;
    }

    public static implicit operator NativeXAdPlacement(string name)
    {
        return name == null ? null : new NativeXAdPlacement(name);
    }

    public override string ToString() { return mName; }
    public override bool Equals(object obj) { return obj is NativeXAdPlacement p && p.mName == mName; }
    public override int GetHashCode() { return mName.GetHashCode(); }
}

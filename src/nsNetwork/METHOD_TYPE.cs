namespace nsNetwork
{
    // Ping requests of the game connection; aliases of C2G_PROTOCOL members.
    public enum METHOD_TYPE
    {
        TYPE_PING = (int)C2G_PROTOCOL.C2G_PING,
        TYPE_PING_PAUSE = (int)C2G_PROTOCOL.C2G_PING_PAUSE,
        TYPE_PING_RESUME = (int)C2G_PROTOCOL.C2G_PING_RESUME,
    }
}

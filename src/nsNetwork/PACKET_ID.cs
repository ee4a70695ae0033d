namespace nsNetwork
{
    // Friend request / accept requests; aliases of C2G_PROTOCOL members.
    public enum PACKET_ID
    {
        FRIEND_REQUEST = (int)C2G_PROTOCOL.C2G_FRIEND_REQUEST,
        FRIEND_ACCEPT = (int)C2G_PROTOCOL.C2G_FRIEND_ACCEPT,
    }
}

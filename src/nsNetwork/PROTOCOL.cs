namespace nsNetwork
{
    // PvP ranking requests (C2RANK_ on the rank server, C2PVP_ on the game server) and the friend
    // requests of gameProtocol; aliases of C2G_PROTOCOL members.
    public static class PROTOCOL
    {
        public const int C2RANK_RANK_MYPVP_INFO_GET_REQ = (int)C2G_PROTOCOL.C2R_RANK_MY_PVP_INFO_GET;
        public const int C2RANK_RANK_PVP_INFO_GET_REQ = (int)C2G_PROTOCOL.C2R_RANK_EVERY_ONE_PVP_INFO_GET;
        public const int C2RANK_RANK_PVP_ACCUM_INFO_GET_REQ = (int)C2G_PROTOCOL.C2R_RANK_EVERY_ONE_PVP_ACCUM_INFO_GET;
        public const int C2PVP_RANK_MYPVP_INFO_GET_REQ = (int)C2G_PROTOCOL.C2G_RANK_MY_PVP_INFO_GET;
        public const int C2PVP_RANK_PVP_INFO_GET_REQ = (int)C2G_PROTOCOL.C2G_RANK_EVERY_ONE_PVP_INFO_GET;
        public const int C2PVP_RANK_PVP_ACCUM_INFO_GET_REQ = (int)C2G_PROTOCOL.C2G_RANK_EVERY_ONE_PVP_ACCUM_INFO_GET;

        public enum gameProtocol
        {
            ACCEPT_FRIEND_BLOCK_USER = (int)C2G_PROTOCOL.C2G_FRIEND_BLOCK,
            SEND_FRIEND_UNBLOCK_USER = (int)C2G_PROTOCOL.C2G_FRIEND_UNBLOCK,
            SEND_FRIEND_INFO = (int)C2G_PROTOCOL.C2G_FRIEND_INFO,
            SEND_FRIEND_LIST = (int)C2G_PROTOCOL.C2G_FRIEND_LIST,
        }
    }
}

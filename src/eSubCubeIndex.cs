/// <summary>
/// Slots 0–7 as bits: 1 right, 2 down, 4 bottom; MaxCnt is 8.
/// </summary>
public enum eSubCubeIndex
{
    TopLeftUp     = 0,
    TopRightUp    = 1,
    TopLeftDown   = 2,
    TopRightDown  = 3,
    BottomLeftUp   = 4,
    BottomRightUp  = 5,
    BottomLeftDown  = 6,
    BottomRightDown = 7,
    MaxCnt,
}

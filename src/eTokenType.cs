// 토큰소스의 종류들...

public enum eTokenType
{   
    token_type_none = 0, // 옵션 적용 안함.
    token_android,			// Android.
    token_ios,				// Iphone.
    /// <summary>
    /// token_size is 3, the count of token kinds including token_type_none.
    /// </summary>
    token_size,
};

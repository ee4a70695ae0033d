#define ANALYTICS

#if ANALYTICS

using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine.Events;
using UnityEngine.SceneManagement;


public class UnityAnalyticsIntegration : MonoBehaviour
{
    public void Initialize()
    {
        //초기화는 불필요하기 때문에 사용하지 않습니다.
    }

    public void StartSession()
    {
        //세션 시작은 불필요하기 때문에 사용하지 않습니다.
    }


    public void StopSession()
    {
        string stopSession = "stopSession";

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("stopSession", string.Empty);

        Analytics.CustomEvent(stopSession, parameters);
    }

    /// <summary>
    /// 유저의 ID를 넘깁니다.
    /// </summary>
    /// <param name="userId"></param>
    public void LogUserId(string userId)
    {
        Analytics.SetUserId(userId);
    }

    /// <summary>
    /// 사용하지 않습니다.
    /// </summary>
    /// <param name="userLevel"></param>
    public void LogUserLevel(int userLevel)
    {
        //캐쥬얼 타이틀에서는 별도의 로그로 보낼 필요가 없습니다.
    }

    /// <summary>
    /// 사용하지 않습니다.
    /// </summary>
    /// <param name="friendCount"></param>
    public void LogUserFriendCount(int friendCount)
    {
        //캐쥬얼 타이틀에서는 별도의 로그로 보낼 필요가 없습니다.
    }

    /// <summary>
    /// 유저의 성별을 보냅니다.
    /// Male, Female
    /// </summary>
    /// <param name="_gender"></param>
    public void LogGender(char _gender)
    {
        Gender u3dGender = Gender.Unknown;

        if (_gender >= '\0' && _gender <= '\x0001') u3dGender = (Gender)_gender;

        Analytics.SetUserGender(u3dGender);
    }


    /// <summary>
    /// 유저의 출생년도.
    /// </summary>
    /// <param name="birthYear"></param>
    public void LogBirthYear(int birthYear)
    {
        Analytics.SetUserBirthYear(birthYear);
    }

    /// <summary>
    /// 어떤 씬으로 진입했는지.
    /// sceneChange
    ///    sceneName{sceneName}
    /// </summary>
    /// <param name="title"></param>
    public void LogScreen(string title)
    {
        string eventName = "sceneChange";

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("sceneName", title);

        Analytics.CustomEvent(eventName, parameters);
    }

    public void LogTransaction(string productId, decimal price, AnalyticsIntegration.eCurrency currency, string receipt, string signature)
    {
        Analytics.Transaction(productId, price, currency.ToString(), receipt, signature);
    }

    /// <summary>
    /// 아이템 구매정보.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="sku"></param>
    /// <param name="category"></param>
    /// <param name="price"></param>
    /// <param name="quantity"></param>
    /// <param name="currency"></param>
    /// <param name="signature"></param>
    public void LogItem(string name, string sku, string category, double price, long quantity, AnalyticsIntegration.eCurrency currency, string signature)
    {
        string eventName = "buyItem";

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("transactionId", signature);
        parameters.Add("name", name);
        parameters.Add("sku", sku);
        parameters.Add("category", category);
        parameters.Add("price", price);
        parameters.Add("quantity", quantity);
        parameters.Add("currency", currency.ToString());

        Analytics.CustomEvent(eventName, parameters);
    }

}

#endif

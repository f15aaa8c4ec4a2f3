using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Payload of a NotificationCenter post: a list of values and an optional object.
/// </summary>
public class Notification
{
    private List<object> gameDatas;
    private GameObject gameObject;

    public void setGameDatas(List<object> datas) {
        gameDatas = datas;
    }

    public List<object> getGameDatas() {
        return gameDatas;
    }

    public void setGameObject(GameObject go) {
        gameObject = go;
    }

    public GameObject getGameObject() {
        return gameObject;
    }
}

using UnityEngine;

/// <summary>
/// Sets a race going: the opening camera sweep first, then the cars once the camera follows.
/// Ends it with success (closing sweep, race coins saved) or failure.
/// </summary>
public class GameManager1 : MonoBehaviour
{
    void Start()
    {
        GameData.Instance.curCoin = 0;
        GameData.Instance.rankInfos.Clear();
        GameData.Instance.startMove = false;
        GameData.Instance.startFollowCamera = false;
        GameData.Instance.endMoveCamera = false;
        GetComponent<CameraFollow>().resetEndPosition();
        GameData.Instance.startMoveCamera = true;
    }

    void Update()
    {
        if (GameData.Instance.startFollowCamera)
        {
            GameData.Instance.startMove = true;
        }
    }

    public void gameSuccess()
    {
        print("game success");
        GameData.Instance.startFollowCamera = false;
        GetComponent<CameraFollow>().endCamera();
        GameData.Instance.endMoveCamera = true;
        GameData.Instance.Coin += GameData.Instance.curCoin;
    }

    public void gameFail()
    {
        print("game fail");
        GameData.Instance.startMove = false;
        GameData.Instance.startFollowCamera = false;
    }
}

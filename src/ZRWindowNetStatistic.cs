/*
 * Keeps a scoreboard in step with the Photon room. On each player-list update, or when the window
 * opens in multiplayer, it grows or shrinks a pool of row objects loaded from "UI/UINetPlayer" to
 * match the player count. It then refreshes row i from player i's custom properties, with rank i +
 * 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ZRWindowNetStatistic : ZRWindow {
    public static ZRWindowNetStatistic instance;

    public List<ZRNetPlayer> players = new List<ZRNetPlayer>();

    void Start() {
        instance = this;
        Show(false);
        ZRConnector.OnUpdatePlayerListEvent += UpdateInfo;
    }

    void OnDestroy() {
        ZRConnector.OnUpdatePlayerListEvent -= UpdateInfo;
    }

    public override void Show(bool value) {
        if (value && ZRGameController.instance.playerMode == ZRPlayerMode.Multiplayer) {
            UpdateInfo();
        }
        base.Show(value);
    }

    void UpdateInfo(){
        var playerList = PhotonNetwork.playerList;
        var d = playerList.Length - players.Count;
        if (d > 0) {
            for (int i = 0; i < d; i++) {
                var go = (GameObject)Instantiate(Resources.Load("UI/UINetPlayer"));
                go.transform.parent = transform;
                players.Add(go.GetComponent<ZRNetPlayer>());
            }
        }
        if (d < 0) {
            for (int i = 0; i < -d; i++) {
                // Surplus rows are always removed from the front of the list.
                Destroy(players[0].gameObject);
                players.RemoveAt(0);
            }
        }
        for (int i = 0; i < playerList.Length; i++) {
            players[i].Refresh(playerList[i].customProperties, i + 1);
        }
    }
}

/*
 * Fills one row of the network scoreboard from a player's hashtable and places the row by its
 * index.
 */
using UnityEngine;
using System.Collections;

public class ZRNetPlayer : MonoBehaviour
{
    public UnityEngine.UI.Text id;
    public UnityEngine.UI.Text login;
    public UnityEngine.UI.Text rank;
    public UnityEngine.UI.Text frags;
    public UnityEngine.UI.Text deaths;    

    public void Refresh(ExitGames.Client.Photon.Hashtable player, int index)
    {
        RectTransform rect = (RectTransform)transform;
        rect.localScale = Vector3.one;
        rect.position = Vector3.zero;
        // Rows are stacked 54 units apart below a 16-unit top margin, so index 2 sits at y = -124.
        rect.anchoredPosition = new Vector2(0, -16 - index * 54);
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        id.text = index.ToString();
        // Login must be stored as a string, and rank, frags and deaths as ints, or these casts
        // throw.
        login.text = (string)player["login"];
        rank.text = ((int)player["rank"]).ToString();
        frags.text = ((int)player["frags"]).ToString();
        deaths.text = ((int)player["deaths"]).ToString();
    }
}

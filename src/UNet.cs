/*
 * Runs two-player matchmaking through Unity's matchmaker. FindRoom lists up to five open matches
 * for the current category and joins the first one that holds exactly one player and whose name
 * lacks the local user id. If none qualifies or the listing fails, NewRoom creates a two-slot
 * match named after the category and user id and hosts it. Join failures and exceptions loop back
 * to FindRoom, and so does a client stopping in the Battle scene. isServer decides whether
 * DisconnectMatch destroys the match or only drops this connection, and both paths then stop
 * networking and destroy the local player object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.SceneManagement;
public class UNet : NetworkManager {
    /// <summary>
    /// Set true only after a match is created and hosted. DisconnectMatch reads it to choose
    /// between destroying the match and dropping the connection, then resets it.
    /// </summary>
    public bool isServer;

    void NewRoom() {
        // Embedding the user id lets OnMatchList skip this user's own rooms; for example, category
        // "Tanks" and user "VK5" give "Tanks_VK5".
        string s = Game.CategoriaName() + "_" + GM.Instance.user.userId;
        gameObject.SetActive(true);
        // Reuses an existing NetworkMatch component instead of adding another one on repeated
        // calls.
        if (GetComponent<NetworkMatch>() == null) {
            NetworkManager.singleton.matchMaker = gameObject.AddComponent<NetworkMatch>();
        } else {
            NetworkManager.singleton.matchMaker = GetComponent<NetworkMatch>();
        }
        // Creates an advertised two-player match with no password; the result arrives
        // asynchronously in OnMatchCreate.
        NetworkManager.singleton.matchMaker.CreateMatch(s, 2, true, string.Empty, string.Empty, string.Empty, 0, 0, OnMatchCreate);
    }
    public void OnMatchCreate(bool success, string extendedInfo, MatchInfo matchInfo) {
        if (success) {
            Debug.Log("Create match succeeded");
            // Stores the match's access token only when no valid token is already registered for
            // that network id.
            if (!Utility.GetAccessTokenForNetwork(matchInfo.networkId).IsValid()) {
                Utility.SetAccessTokenForNetwork(matchInfo.networkId, matchInfo.accessToken);
            }
            // Opens the server on the match with listen port 9000, then starts the local host.
            NetworkServer.Listen(matchInfo, 9000);
            NetworkManager.singleton.StartHost(matchInfo);
            isServer = true;
        } else {
            Debug.LogError("Create match failed");
        }
    }
    public void FindRoom() {
        if (GetComponent<NetworkMatch>() == null) {
            NetworkManager.singleton.matchMaker = gameObject.AddComponent<NetworkMatch>();
        } else {
            NetworkManager.singleton.matchMaker = GetComponent<NetworkMatch>();
        }
        // Requests page 0 with up to five results filtered by the category name; the true flag
        // excludes private matches.
        NetworkManager.singleton.matchMaker.ListMatches(0, 5, Game.CategoriaName(), true, 0, 0, OnMatchList);
    }
    public void OnMatchList(bool success, string extendedInfo, List<MatchInfoSnapshot> matches) {
        Debug.Log("OnMatchList");
        if (success) {
            if (matches != null) {
                foreach (MatchInfoSnapshot match in matches) {
                    Debug.Log(string.Format("roomName = {0}, maxSize = {1}, currentSize = {2}", match.name, match.maxSize, match.currentSize));
                    // Skips rooms whose name contains the local user id, such as the one NewRoom
                    // names after this user.
                    if (match.name.Contains(GM.Instance.user.userId)) {
                        continue;
                    }
                    // Joins the first room waiting with one player, and returns early so NewRoom
                    // is not also called.
                    if (match.currentSize == 1) {
                        NetworkManager.singleton.matchMaker.JoinMatch(match.networkId, string.Empty, string.Empty, string.Empty, 0, 0, OnMatchJoined);
                        return;
                    }
                }
            }
        }
        // Reached when listing fails, returns nothing, or finds no suitable room, so this player
        // becomes the host.
        NewRoom();
    }
    public void OnMatchJoined(bool success, string extendedInfo, MatchInfo matchInfo) {
        if (success) {
            // If starting the client throws, the player goes back to searching rather than staying
            // unconnected.
            try {
                Utility.SetAccessTokenForNetwork(matchInfo.networkId, matchInfo.accessToken);
                NetworkManager.singleton.StartClient(matchInfo);
            } catch {
                Debug.Log("CATCH!!!");
                FindRoom();
            }
        } else {
            Debug.LogError("Join match failed");
            FindRoom();
        }
    }
    public override void OnClientConnect(NetworkConnection conn) {
        base.OnClientConnect(conn);
        Debug.Log("OnClientConnect");
    }
    public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId) {
        base.OnServerAddPlayer(conn, playerControllerId);
        Debug.Log("OnServerAddPlayer");
    }
    public override void OnClientDisconnect(NetworkConnection conn) {
        Debug.Log("OnClientDisconnect");
        Debug.LogWarning("SERVER MUST HAVE DISCONNECTED?!");
        base.OnClientDisconnect(conn);
    }
    public void OnConnected(NetworkMessage msg) {
        Debug.Log("Connected!");
    }
    public override void OnStopClient() {
        base.OnStopClient();
        Debug.Log("OnStopClient");
        // Restarts matchmaking only when the client stops while the Battle scene is active.
        if(SceneManager.GetActiveScene().name == "Battle")
        {
            FindRoom();
        }
    }
    public override void OnStopHost() {
        base.OnStopHost();
        Debug.Log("OnStopHost");
    }
    public void DisconnectMatch() {
        Debug.Log("DisconnectMatch");
        if (isServer) {
            // Both branches need a matchmaker and the current matchInfo; without them nothing is
            // sent and only isServer is reset.
            if (NetworkManager.singleton.matchMaker != null && matchInfo != null) {
                NetworkManager.singleton.matchMaker.DestroyMatch(matchInfo.networkId, 0, OnDestroyMatch);
            }
        } else {
            if (NetworkManager.singleton.matchMaker != null && matchInfo != null) {
                NetworkManager.singleton.matchMaker.DropConnection(matchInfo.networkId, matchInfo.nodeId, 0, OnConnectionDrop);
            }
        }
        isServer = false;
    }
    public void OnDestroyMatch(bool success, string extendedInfo) {
        Debug.Log("OnDestroyMatch success: " + success);
        // Runs whatever the success flag says, so hosting stops even when the match could not be
        // destroyed.
        NetworkManager.singleton.StopHost();
        if(GM.Instance.player != null) {
            Destroy(GM.Instance.player);
        }
    }
    public void OnConnectionDrop(bool success, string extendedInfo) {
        Debug.Log("OnConnectionDrop success: " + success);
        // Stops the client regardless of whether the drop request succeeded.
        NetworkManager.singleton.StopClient();
        if (GM.Instance.player != null) {
            Destroy(GM.Instance.player);
        }
    }
}

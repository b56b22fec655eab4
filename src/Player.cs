/*
 * Runs a two-player online match over UNet, with the host as player 1 and the joining client as
 * player 2. Each player's name, rank, avatar URL, readiness and answers are kept in SyncVar pairs
 * with the suffix 1 or 2. Start-up goes from CmdStartGame to RpcStartGame and CmdSetName, then
 * CmdNewLevel, RpcGetLevelInfo, CmdReady and RpcGoToGame, which loads the game scene. CmdSetAnswer
 * settles a round once both answer counts match and then starts the next level.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Player : NetworkBehaviour {

    /// <summary>
    /// Slot of this side: 1 on the host, 2 on the remote client. It picks which suffix this side
    /// writes and which one it reads as the enemy.
    /// </summary>
    public int myNumP;

    [SyncVar] public string playerName1;
    [SyncVar] public string playerName2;
    [SyncVar] public int rank1;
    [SyncVar] public int rank2;
    [SyncVar] public string urlAvatar1;
    [SyncVar] public string urlAvatar2;
    [SyncVar] public bool isReady1;
    [SyncVar] public bool isReady2;
    [SyncVar] public bool isAnswer1;
    [SyncVar] public bool isAnswer2;
    [SyncVar] public bool isAnswerWrong1;
    [SyncVar] public bool isAnswerWrong2;
    [SyncVar] public int p1Answers;
    [SyncVar] public int p2Answers;
    [SyncVar] public int p1Wrong;
    [SyncVar] public int p2Wrong;
    [SyncVar] public Level level;

    public Sprite imgAvatar1;
    public Sprite imgAvatar2;

    public override void OnStartLocalPlayer() {
        Debug.Log("-=OnStartLocalPlayer=-");

        // Only a non-host local player sends this, so the start sequence begins when the joining
        // client starts, not when the host does.
        if (!isServer) // Просим сервер запустить второго игрока
            CmdStartGame();
    }

    [Command]
    public void CmdStartGame() {
        RpcStartGame();
    }

    [ClientRpc]
    void RpcStartGame() {

        GM.Instance.AddStars(-CONST.GAME_PRICE_ONLINE);
        GM.Instance.onlineStars = 0; // Стоимость вошедших — 0

        GM.Instance.player = this;
        DontDestroyOnLoad(this.gameObject); // Не уничтожать объект (в случае перехода на другую сцену)

        if (isServer) {
            myNumP = 1;
            imgAvatar1 = GM.Instance.user.imgAvatar;
        } else {
            myNumP = 2;
            imgAvatar2 = GM.Instance.user.imgAvatar;
        }

        // An empty nickname marks the enemy as not yet known, so RpcGoToGame will fill it through
        // NewEnemy.
        Enemy.txtNickName = string.Empty;
        CmdSetName(GM.Instance.user.nickName, GM.Instance.user.currentRank, GM.Instance.user.urlAvatar, myNumP);
    }


    [Command]
    void CmdSetName(string playerName, int currentRank, string urlAvatar, int numP) {

        if (numP == 1) { // сервер
            this.playerName1 = playerName;
            this.rank1 = currentRank;
            this.urlAvatar1 = urlAvatar;
            this.p1Answers = 0;
        }

        if (numP == 2) { // клиент
            this.playerName2 = playerName;
            this.rank2 = currentRank;
            this.urlAvatar2 = urlAvatar;
            this.p2Answers = 0;
        }



        // The first round is created only after both name slots pass this check.
        if (this.playerName1 != string.Empty && this.playerName2 != string.Empty) {
            // оба игрока в игре
            CmdNewLevel();
        }
    }

    /// <summary>
    /// Copies the opponent's data from the other slot into Enemy. The avatar loads in a coroutine
    /// only if the sprite is not yet set, and the header refreshes when it arrives. An out-of-range
    /// rank leaves the previous Enemy rank text and image in place.
    /// </summary>
    private void NewEnemy() {
        if (myNumP == 1) {
            if (this.imgAvatar2 == null) {
                StartCoroutine(
                    GM.Instance.LoadAvatar(urlAvatar2, result => {
                        imgAvatar2 = result;
                        Enemy.imgAvatar = imgAvatar2;
                        if (GM.Instance.headerOnline) GM.Instance.headerOnline.ShowInfo();
                    }
                ));
            }
            Enemy.txtNickName = playerName2;
            if (IsIndexInRange(Data.ranks.title, rank2)) Enemy.txtRank = Data.ranks.title[rank2];
            if (IsIndexInRange(GM.Instance.art.imgRanks, rank2)) Enemy.imgRank = GM.Instance.art.imgRanks[rank2];
        } else {
            if (this.imgAvatar1 == null) {
                StartCoroutine(
                    GM.Instance.LoadAvatar(urlAvatar1, result => {
                        imgAvatar1 = result;
                        Enemy.imgAvatar = imgAvatar1;
                        if (GM.Instance.headerOnline) GM.Instance.headerOnline.ShowInfo();
                    }
                ));
            }
            Enemy.txtNickName = playerName1;
            if (IsIndexInRange(Data.ranks.title, rank1)) Enemy.txtRank = Data.ranks.title[rank1];
            if (IsIndexInRange(GM.Instance.art.imgRanks, rank1)) Enemy.imgRank = GM.Instance.art.imgRanks[rank1];
        }
        
    }

    /// <summary>
    /// False for a null list or any index outside 0..Count-1.
    /// </summary>
    private static bool IsIndexInRange<T>(System.Collections.Generic.IList<T> list, int index) {
        return list != null && index >= 0 && index < list.Count;
    }

    [ClientRpc]
    void RpcGoToGame() {
        if (Enemy.txtNickName == string.Empty) {
            NewEnemy();
        }

        GM.Instance.NewStartTime();
        GM.Instance.uiManager.LoadScene("GameOnline");
    }

    [ClientCallback]
    public void ClientAnswerRight() {
        // Returns without sending when no network client is active.
        if (!NetworkClient.active)
            return;
        CmdSetAnswer(false, myNumP);
    }

    [ClientCallback]
    public void ClientAnswerWrong() {
        if (!NetworkClient.active)
            return;
        CmdSetAnswer(true, myNumP);
    }

    [Command]
    void CmdSetAnswer(bool wrong, int numP) {

        if (numP == 1) {
            if (wrong) {
                this.p1Wrong = this.p1Wrong + 1;
                this.isAnswerWrong1 = true;
            }
            this.p1Answers = this.p1Answers + 1;
            this.isAnswer1 = true;
        } else if (numP == 2) {
            if (wrong) {
                this.p2Wrong = this.p2Wrong + 1;
                this.isAnswerWrong2 = true;
            }
            this.p2Answers = this.p2Answers + 1;
            this.isAnswer2 = true;
        }

        // Equal counts mean both players have answered this round. Example: p1Answers is 3 and
        // p2Answers is 2. Player 2 answers wrong, so p2Answers becomes 3, the round resolves with
        // only isAnswerWrong2 set, and only player 2's error sound plays.
        if (this.p1Answers == this.p2Answers) {

            // When both miss, each wrong count is taken back by one, so a mutual miss leaves both
            // wrong totals unchanged.
            if (isAnswerWrong1 && isAnswerWrong2) {
                this.p1Wrong = this.p1Wrong - 1;
                this.p2Wrong = this.p2Wrong - 1;

            } else {

                if (isAnswerWrong1) {
                    RpcSoundAnswer(1);
                }

                if (isAnswerWrong2) {
                    RpcSoundAnswer(2);
                }
            }

            CmdNewLevel();
        }
    }

    [ClientRpc]
    void RpcSoundAnswer(int nWrong) {

        // Each client compares nWrong with its own slot to choose its own or the enemy's error
        // sound.
        if (myNumP == 1) {
            Debug.Log("1Sound");
            if (nWrong == 1) { // Я - ошибаюсь
                GM.Instance.audioManager.Play("SoundRedLampPlayer");
            } else { // Враг ошибался
                GM.Instance.audioManager.Play("SoundRedLampEnemy");
            }
        }

        if (myNumP == 2) {
            Debug.Log("2Sound");
            if (nWrong == 2) {
                GM.Instance.audioManager.Play("SoundRedLampPlayer");
            } else {
                GM.Instance.audioManager.Play("SoundRedLampEnemy");
            }
        }
    }

    [Command]
    void CmdNewLevel() {
        Debug.Log("New Level!");
        this.isAnswer1 = false;
        this.isAnswer2 = false;

        this.isAnswerWrong1 = false;
        this.isAnswerWrong2 = false;

        this.isReady1 = false;
        this.isReady2 = false;

        if (isServer) {
            Game.NewLevel();

            // The level comes from the Game static, and RpcGetLevelInfo then asks each client to
            // confirm through CmdReady.
            this.level = new Level();
            this.level = Game.level;

            RpcGetLevelInfo();
        }
    }

    [ClientRpc]
    public void RpcGetLevelInfo() {
        // Сервер передал уровень и цвета!
        CmdReady(myNumP);
    }

    [Command]
    void CmdReady(int numP) {
        if (numP == 1) {
            this.isReady1 = true;
        } else if (numP == 2) {
            this.isReady2 = true;
        }

        // The flags are cleared at the start of each CmdNewLevel, so the scene loads only after
        // both sides confirm the current level.
        if (isReady1 && isReady2) {
            RpcGoToGame();
        }
    }

    [Command]
    public void CmdTimeOut() {
        if (isServer) {
            // The player behind in answers is charged a wrong answer, which evens the counts so
            // CmdSetAnswer closes the round. With equal counts the next level starts directly.
            if (p1Answers < p2Answers) {
                CmdSetAnswer(true, 1); // Время вышло у меня
            } else if (p2Answers < p1Answers) {
                CmdSetAnswer(true, 2); // Время вышло у врага
            } else {
                Debug.Log("TimeOut");

                CmdNewLevel();
            }
        }
    }

    void Update () {
        
    }
}

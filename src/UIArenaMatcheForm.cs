/*
 * Shows the arena's kept opponents and lets the player refresh them for coins or fight. OnShow
 * draws a random set when none is stored, then fills the Player rows; Refresh charges, redraws and
 * updates the top bar; Fight switches to arena mode and sends the game notice. The server time
 * callback restores the day's challenges.
 */
using UnityEngine;
using NorvaDex.Patterns;
using NorvaDex.Interfaces;

public class UIArenaMatcheForm : UIPopupForm
{
    protected override void OnShow()
    {
        // An empty first name means no opponents are stored yet, so a fresh set is drawn before
        // the rows are filled.
        if (string.IsNullOrEmpty(PlayerData.ArenaPlayers[0].Name))
        {
            PlayerData.UpdateArenaPlayers(ArenaManager.Instance.RandomArenaPlayer());
        }
        UpdatePlayers();
    }

    protected override void OnButton(GameObject obj)
    {
        switch (obj.name)
        {
            case "Refresh":
                if (!PlayerData.IsCoinsEnough(GameConfig.REFRESH_ARENA_PLAYER_COST - PlayerData.SALT))
                {
                    Global.getFreeGold();
                    return;
                }
                // Coins less cost plus SALT removes exactly the real price: with SALT 5 and a
                // stored cost of 105, 100 coins go.
                PlayerData.UpdateCoins(PlayerData.Coins - GameConfig.REFRESH_ARENA_PLAYER_COST + PlayerData.SALT);
                PlayerData.UpdateArenaPlayers(ArenaManager.Instance.RandomArenaPlayer());
                UpdatePlayers();
                MainUIMediator.UpdateTopBar();
                break;
            case "Fight":
                Game.gameMode = Game.GameMode.Arena;
                ((INotifier)Facade.Instance).SendNotification((int)U3DNotice.U3DGame);
                break;
        }
    }

    /// <summary>
    /// Player0..Player2: the kept opponents' Name, Ranking and Score (less SALT).
    /// </summary>
    private void UpdatePlayers()
    {
        for (int i = 0; i < GameConfig.ARENA_PLAYERS_NUM; i++)
        {
            Transform item = transform.Find("Player" + i);
            item.Find("Name").GetComponent<UILabel>().text = PlayerData.ArenaPlayers[i].Name;
            item.Find("Ranking").GetComponent<UILabel>().text = (PlayerData.ArenaPlayers[i].Ranking - PlayerData.SALT).ToString();
            item.Find("Score").GetComponent<UILabel>().text = (PlayerData.ArenaPlayers[i].Score - PlayerData.SALT).ToString();
        }
    }

    public void GetServerTimeFailed(string failedCode)
    {
        TipsManager.AddTip(GameConfig.CONNECT_SERVER_FAILED_STR[1]);
    }

    /// <summary>
    /// The server's time in milliseconds: on a new server day the day's challenges come back.
    /// </summary>
    public void GetServerTimeSuccess(string timeStr)
    {
        // Dividing milliseconds by 86,400,000 gives whole days; SALT is added to match the stored
        // day, so only a later day resets the challenges.
        int day = (int)(long.Parse(timeStr) / 86400000L) + PlayerData.SALT;
        if (day > PlayerData.HLServer_LastArenaDay)
        {
            PlayerData.UpdateHLServer_LastArenaDay(day);
            PlayerData.UpdateChallengeTimes(GameConfig.ARENA_CHALLENGE_TIMES);
        }
    }
}

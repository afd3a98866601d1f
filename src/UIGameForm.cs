using UnityEngine;

/// <summary>
/// The race HUD.
/// </summary>
public class UIGameForm : BaseUI
{
    public static UIGameForm Instance = null;
    public static bool IsGamePause = false;

    // The counters are stored plus 9527, as PlayerData stores its numbers.
    public int GameTime = 9527;
    public int GameScore = 9527;
    public int DestroyCar = 9527;
    public int BrushPast = 9527;
    public int Stunt = 9527;
    public int Combo = 9527;
    public int MaxCombo = 9527;
    public int GameCoins = 9527;
    public int CollectMedals = 9527;
    public int CollectKeys = 9527;
    public int ItemBoxAmount = 9527;
    public int PropRaceRank;
    public bool KillBoss;
    public bool CatchEnemy;
    public bool IsRevived;

    void Awake()
    {
        Instance = this;
    }

    public override void Show()
    {
        base.Show();
        if (trans == null)
        {
            trans = transform;
            AddAnimatorControlerList(trans);
        }
        PlayShowAnimation();
    }

    public override void OnClick(GameObject obj)
    {
        throw new System.NotImplementedException("[Race]");
    }

    public override void HideAnimationeEnd()
    {
        Hide();
    }

    public void ShowFailed()
    {
        throw new System.NotImplementedException("[Race]");
    }

    public void Revive()
    {
        throw new System.NotImplementedException("[Race]");
    }

    public bool ShowGiftForm(int notification)
    {
        throw new System.NotImplementedException("[Race]");
    }

    public void HideTestDriveButt()
    {
        throw new System.NotImplementedException("[Race]");
    }

    public void UpdateEnemyDis()
    {
        throw new System.NotImplementedException("[Race]");
    }

    public void UpdateNpcCarDistance(float playerDisZ, Vector3 npcPos)
    {
        throw new System.NotImplementedException("[Race]");
    }

    public void HideNpcCarDistance()
    {
        throw new System.NotImplementedException("[Race]");
    }

    public void CatchNPCCar()
    {
        throw new System.NotImplementedException("[Race]");
    }
}

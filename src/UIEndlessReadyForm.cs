using UnityEngine;

/// <summary>
/// The popup before an endless run: Start spends the power of a run, as a level's ready popup
/// does, and goes to the endless race.
/// </summary>
public class UIEndlessReadyForm : UIPopupForm
{
    protected override void OnButton(GameObject obj)
    {
        switch (obj.name)
        {
            case "Start":
                Game.gameMode = Game.GameMode.Endless;
                UIReadyForm.StartGame();
                break;
        }
    }
}

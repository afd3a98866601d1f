using UnityEngine;
using System.Collections;
using NorvaDex.Patterns;

/// <summary>
/// Loads LoadSceneName, then shows the form LoadFormId names (MainUIMediator.OnRegister).
/// The first scene holds it; its root is kept across loads, and the mediators send it back to
/// work with StartLoad for each later scene change.
/// </summary>
public class UILoadingForm : BaseUI
{
    public static int LoadFormId = 7;
    public static string LoadSceneName = GameConfig.SCENE_MAIN_UI;

    void Awake()
    {
        DontDestroyOnLoad(transform.root.gameObject);
    }

    void Start()
    {
        StartLoad();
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
    }

    public override void HideAnimationeEnd()
    {
        Hide();
    }

    public void StartLoad()
    {
        StartCoroutine(Load());
    }

    /// <summary>
    /// Once the scene is in, its mediator is registered; registering runs its OnRegister.
    /// </summary>
    private IEnumerator Load()
    {
        AsyncLoader loader = GetComponent<AsyncLoader>();
        loader.AsyncLoadLevel(LoadSceneName);
        yield return loader.async;
        if (LoadSceneName == GameConfig.SCENE_GAME)
        {
            Facade.Instance.RegisterMediator(new GameUIMediator());
        }
        else
        {
            Facade.Instance.RegisterMediator(new MainUIMediator());
        }
    }
}

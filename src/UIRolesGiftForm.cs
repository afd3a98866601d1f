/*
 * Runs a popup that sells a roles gift. Each show caches its transform the first time, plays the
 * show animation and clears IsDelay two seconds later, and while IsDelay is set, clicks and Escape
 * do nothing. Close, Escape and a failed purchase all send any pending recommendation
 * notifications before hiding. A successful purchase also hides the buy buttons and saves.
 */
using UnityEngine;

public class UIRolesGiftForm : BasePopupUI {

    public override void Show() {

        base.Show ();

        if (trans == null) {
            trans = transform;
            AddAnimatorControlerList(trans);
        }

        PlayShowAnimation ();

        DelayInvoke.delayDo (() => {
            IsDelay = false;
        }, 2.0f);
    }

    public override void OnClick(GameObject obj)
    {
        if (IsDelay) 
            return;
        switch (obj.name) {
            case "Close":
                Close();
                break;
            case "DoBilling":
                if(RiseSdk.Instance.IsPayEnabled())
                {
                    // Product index 2 is the same one UIReviveForm uses for its RolesGift
                    // recommendation.
                    RiseSdk.Instance.Pay(2);
                }
                break;
        }
    }

    private void Close()
    {
        if (RecommendManager.IsRecommend) {
            RecommendManager.SendNotifications();
        }

        PlayHideAnimation ();
    }

    public override void HideAnimationeEnd ()
    {
        Hide();

        // ClosePopupUI is called only when MainUIMediator exists and is registered with the
        // Facade.
        if (MainUIMediator.Instance != null && NorvaDex.Patterns.Facade.Instance.HasMediator (MainUIMediator.Instance.MediatorName)) {
            MainUIMediator.ClosePopupUI (trans);
        }
    }

    public void DoBillingSuccess()
    {
        trans.Find("DoBilling").gameObject.SetActive(false);

        if (RecommendManager.IsRecommend) {
            RecommendManager.SendNotifications();
        }

        PlayerData.SaveData();

        // The select-car screen's gift button is hidden only while that screen is active.
        if (UISelectCarForm.Instance != null && UISelectCarForm.Instance.gameObject.activeInHierarchy) {
            UISelectCarForm.Instance.HideRolesGiftButt ();
        }


        PlayHideAnimation();
    }

    public void DoBillingFailed()
    {
        if (RecommendManager.IsRecommend) {
            RecommendManager.SendNotifications();
        }

        PlayHideAnimation();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!IsDelay && !GuideManager.Instance.IsShowGuide)
            {
                Close();
            } 
        }
    }
}

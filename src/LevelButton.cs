/*
 * Drives one level button on the map. Start caches the child transforms once. Init then shows
 * either the lock, or the level number with up to three stars from PlayerData. A click passes
 * LevelId to UIBigMapForm.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {
	public int LevelId;
	private UISprite[] StarList = new UISprite[3];

	private Transform trans;

	private Transform Star;
	private Transform Lock;

	public void Start() {
		// The null check makes these lookups run only once. It needs children named Lock, Star and
		// LevelNum, with Star1 to Star3 under Star.
		if (trans == null) {
			trans = this.transform;

			Lock = trans.Find("Lock");
			Star = trans.Find("Star");
	
			for (int i = 0; i < StarList.Length; i++) {
				StarList[i] = Star.Find("Star" + (i + 1)).GetComponent<UISprite>();
				StarList[i].gameObject.SetActive(false);
			}
		}

		Init();
	}

	public void Init() {		
		// The second clause adds only the CurrentLevel test, so a level shows locked when it is
		// flagged locked or its id is beyond Player.CurrentLevel.
		if (PlayerData.IsLevelLocked(LevelId) || (Player.CurrentLevel < LevelId && !PlayerData.IsLevelLocked(LevelId))) {
			//未解锁
			Lock.gameObject.SetActive(true);
			Star.gameObject.SetActive(false);
			trans.Find("LevelNum").gameObject.SetActive(false);
		}
		else {		
			Lock.gameObject.SetActive(false);
			trans.Find("LevelNum").gameObject.SetActive(true);

			if (PlayerData.GetLevelStars(LevelId) < 1) {
				Star.gameObject.SetActive(false);
				return;
			}
			else {
				Star.gameObject.SetActive(true);
				for (int i = 0; i < 3; i++) {
					StarList[i].gameObject.SetActive(true);
					// With 2 stars earned, stars 0 and 1 are white and star 2 is black.
					StarList[i].color = i < PlayerData.GetLevelStars(LevelId) ? Color.white : Color.black;
				}
			}
		}
	}

	private void OnClick() {
		UIBigMapForm.Instance.PressLevelButton(LevelId);
	}
}

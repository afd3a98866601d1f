using UnityEngine;

namespace NorvaDex.Utils
{
    /// <summary>
    /// Active-state helpers for the UI panels.
    /// </summary>
    public static class CommonUtil
    {
        /// <summary>
        /// The object last asked about and the frame of the question. A panel's Show asks every
        /// time, so AnimatorControler reads them to tell a show from a hide.
        /// </summary>
        public static GameObject LastChecked;
        public static int LastCheckedFrame = -1;

        public static bool GetActive(GameObject go)
        {
            LastChecked = go;
            LastCheckedFrame = Time.frameCount;
            return go != null && go.activeSelf;
        }

        /// <summary>
        /// Turns the object on or off with everything under it; the children keep their own
        /// states, so a panel shows again as it was left.
        /// </summary>
        public static void SetActiveRecursively(GameObject go, bool on)
        {
            go.SetActive(on);
        }

        public static void SetActiveSelf(GameObject go, bool on)
        {
            go.SetActive(on);
        }
    }
}

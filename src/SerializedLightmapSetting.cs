/*
 * Restores baked lightmaps when play starts. In Awake it sets the lightmap mode, pairs far and
 * near textures by index into LightmapData entries, installs them, and then destroys the
 * component. In edit mode Awake does nothing.
 */
using UnityEngine;

// 序列化
[ExecuteInEditMode]
public class SerializedLightmapSetting : MonoBehaviour
{
    public Texture2D[] lightmapFar;
    public Texture2D[] lightmapNear;
    public LightmapsMode mode;
    public void Awake()
    {
        if (Application.isPlaying)
        {
            LightmapSettings.lightmapsMode = mode;
            int farLength = lightmapFar == null ? 0 : lightmapFar.Length;
            int nearLength = lightmapNear == null ? 0 : lightmapNear.Length;
            // The longer array sets the count: with 3 far and 1 near, three entries are built and
            // only entry 0 gets a near texture.
            int count = (farLength < nearLength) ? nearLength : farLength;
            // When both arrays are null or empty, datas stays null and is assigned as it is.
            LightmapData[] datas = null;
            if (count > 0)
            {
                datas = new LightmapData[count];
                for (int i = 0; i < count; i++)
                {
                    datas[i] = new LightmapData();
                    if (i < farLength)
                    {
                        datas[i].lightmapFar = lightmapFar[i];
                    }
                    if (i < nearLength)
                    {
                        datas[i].lightmapNear = lightmapNear[i];
                    }
                }
            }
            LightmapSettings.lightmaps = datas;
            GameObject.Destroy(this);
        }
    }

}

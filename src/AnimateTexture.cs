/*
 * Slides the shared material's main texture offset across four frames, each a quarter of the
 * texture wide. It moves one frame whenever more than 0.01 seconds have passed, wrapping from the
 * fourth frame back to the first.
 */
using UnityEngine;

[AddComponentMenu("NorvaDex/Animation/Texture")]
[ExecuteInEditMode] public class AnimateTexture : MonoBehaviour {
    private Material _material;
    private int animation_index;
    private float last_animate_time;

    private void Start() {
        _material = GetComponent<Renderer>().sharedMaterial;
    }

	private void Update() {
		if (Time.time - last_animate_time > 0.01f) {
			last_animate_time = Time.time;

			animation_index ++;

			if ( animation_index >= 4 ) {
				animation_index = 0;
			}
		}
		
		if (_material != null) {
			_material.SetTextureOffset( "_MainTex", new Vector2(animation_index * 0.25f, 0) );
		}
	}
}

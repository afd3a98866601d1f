/*
 * Declares an empty class in the NorvaDex.AssetBundle namespace.
 */
using UnityEngine;

namespace NorvaDex.AssetBundle{
	public class ExportAssetBundles {
	}
}

/*
 * Declares a bundle asset loader; Object is UnityEngine.Object through the using directive.
 */
using UnityEngine;

namespace I2.Loc
{
	public interface IResourceManager_Bundles
	{
		Object LoadFromBundle( string path, System.Type assetType );
	}
}

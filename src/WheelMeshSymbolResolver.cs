/*
 * Contract with a single method that returns an array of Unity materials.
 */
using UnityEngine;

public interface WheelMeshSymbolResolver
{
	Material[] GetMaterials();
}

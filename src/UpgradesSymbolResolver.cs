/*
 * Builds the wheel's material array: one loader material per section, then the left side at index
 * N and the right side at N+1.
 */
using UnityEngine;

public class UpgradesSymbolResolver :  WheelMeshSymbolResolver {

	public int numberOfSections ;
	private Material[] materials ; 
	public SymbolLoader symbolLoader ;
	
	public Material[] GetMaterials(){
		if(materials == null){
			// Allocated once and refilled on each call, so numberOfSections must be set before the
			// first call and not grow later.
			materials = new Material[numberOfSections+2] ;
		}
		for(int i=0;i<numberOfSections;i++){
			materials[i] = symbolLoader.getMaterial(i) ;
		}
		
		materials[numberOfSections+1] = symbolLoader.getRightSideMat() ;
		materials[numberOfSections] = symbolLoader.getLeftSideMat() ;
		return materials ;
	}
}

/*
 * Asset that writes its three stored components to material as floats named shaderParameterName
 * plus x, y and z, e.g. "_Hand" sets _Handx, _Handy and _Handz. UpdateValue only stores a value
 * until the next send.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New ParameterManager", menuName = "ParameterManagers")]
public class ParameterManager : ScriptableObject {

    public string shaderParameterName;
    public string kinectParameterName;

    public Material material;

    public float parameterX;
    public float parameterY;
    public float parameterZ;
    
	public void SendParameterToShader(){
		material.SetFloat(shaderParameterName+"x", parameterX);
		material.SetFloat(shaderParameterName+"y", parameterY);
		material.SetFloat(shaderParameterName+"z", parameterZ);
	}
	public void UpdateValue(Vector3 vec){
		parameterX=vec.x;
		parameterY=vec.y;
		parameterZ=vec.z;
	}

}

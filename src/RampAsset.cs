using UnityEngine;

//asset holding gradient ramp settings;
[CreateAssetMenu()]
public class RampAsset : ScriptableObject{
	public bool up;
	public Gradient gradient = new Gradient();
	/// <summary>
	/// Defaults apply only to newly created assets; saved assets keep their stored values.
	/// </summary>
	public int size = 16;
	public bool overwriteExisting = true;
}

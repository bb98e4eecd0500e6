/*
 * Tints a particle ring by setting its ParticleSystem startColor, either to a given color or to
 * one of three Inspector colors chosen by type. Any other type leaves the color unchanged.
 */
using UnityEngine;

public class SettingRingColor : MonoBehaviour {

	public Color passiveColor;
	public Color activeColor;
	public Color specialColor;

	public void SetRingColor(Color _col){
		this.GetComponent<ParticleSystem> ().startColor = _col;
	}

	public void SetRingColorType(string _type){
		if (_type == "Passive") {
			this.GetComponent<ParticleSystem> ().startColor = passiveColor;
				} else if (_type == "Active") {
			this.GetComponent<ParticleSystem> ().startColor = activeColor;
				} else if (_type == "Ultimate") {
			this.GetComponent<ParticleSystem> ().startColor = specialColor;
				}
	}
}

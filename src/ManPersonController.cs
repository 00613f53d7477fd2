/*
 * Gives the man model's five extra body parts the same material as the rest of the figure whenever
 * the base texture is generated.
 */
using UnityEngine;

public class ManPersonController : BasePersonController {
	public GameObject personPartBottom;
	public GameObject personPartArmLeft;
	public GameObject personPartArmRight;
	public GameObject personPartSideLeft;
	public GameObject personPartSideRight;

	protected override void generateTexture (){
		// The base call runs first, so texture holds the value it leaves before being copied onto
		// each part.
		base.generateTexture ();

		personPartBottom.GetComponent<Renderer> ().material = texture;
		personPartArmLeft.GetComponent<Renderer> ().material = texture;
		personPartArmRight.GetComponent<Renderer> ().material = texture;
		personPartSideLeft.GetComponent<Renderer> ().material = texture;
		personPartSideRight.GetComponent<Renderer> ().material = texture;
	}
}

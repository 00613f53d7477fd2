/*
 * Sets up a female character by picking a random head material and a matching body texture before
 * the base controller starts. It then applies that texture to the body and bottom parts.
 * Characters whose names begin with "Wild" or "Secu" skip the random head and keep the texture
 * they already have.
 */
using System;
using UnityEngine;

public class WomanPersonController : BasePersonController
{
    public GameObject personPartBottom;
    public GameObject personPartHead1;
    public GameObject personPartHead2;
    public GameObject personPartHead3;
    public GameObject personPartHead4;

    // Start is called before the first frame update
    new void Start()
    {
        // Only the first four characters of the name are compared.
        if (this.transform.name.Substring(0,4) != "Wild" & this.transform.name.Substring(0, 4) != "Secu")
        {
            this.generateHead();
        }
        // Head and texture are chosen before base.Start runs, which applies the texture.
        base.Start();
    }

    private void generateHead()
    {
        int randomvalue = UnityEngine.Random.Range(1, 4);
        // One random index picks both the head material and the body texture, which keeps them
        // paired. The int overload of Random.Range excludes its upper bound, so the index runs
        // from 0 to Length-1, and womanTextures1 must be at least as long as womanHeadTextures1.
        int random = UnityEngine.Random.Range(0, levelController.womanHeadTextures1.Length);
        this.personPartHead = this.personPartHead1;
        this.personPartHead1.GetComponent<Renderer>().material = levelController.womanHeadTextures1[random];
        this.texture = levelController.womanTextures1[random];

        this.personPartHead.gameObject.SetActive(true);
        this.personPartHead.GetComponent<SkinnedMeshRenderer>().enabled = true;
    }

    protected override void generateTexture()
    {
        // Body and bottom share the single texture chosen in generateHead.
        this.personPartBody.GetComponent<Renderer>().material = this.texture;
        this.personPartBottom.GetComponent<Renderer>().material = this.texture;
    }
}

/*
 * Lets the player switch glasses and a cap on or off and pick their colours from gradient images,
 * saving each choice in PlayerPrefs. Start finds the two gradients and two colour buttons under
 * the panel and hides or disables them. Switching an item on enables its colour button. Pressing
 * that button opens its gradient, and opening one gradient closes the other. Clicking a gradient
 * reads the texture pixel under the mouse, tints the mesh and the button, and saves the red, green
 * and blue values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectHeroAttributes : MonoBehaviour {

	public GameObject glass, cap;
	bool isGlass, isCap;
	GameObject glassColor, gradient, capColor, gradientCap;
	public GameObject panel;
    public List<Texture> skinsBody = new List<Texture>();
    public List<Texture> skinsHead = new List<Texture>();
    public List<Texture> skinsBodyNormal = new List<Texture>();
    public List<Texture> skinsHeadNormal = new List<Texture>();

	private void Start()
	{
        // GameObject.Find returns only active objects, so the panel and its children must be
        // active when Start runs. The path is built from panel.name, so the panel must be a root
        // object with that name.
        gradient = GameObject.Find(panel.name+"/Gradient").gameObject;
		gradient.SetActive (false);
        gradientCap = GameObject.Find(panel.name + "/GradientCap").gameObject;
		gradientCap.SetActive (false);
        glassColor = GameObject.Find(panel.name + "/GlassColor").gameObject;
		glassColor.GetComponent<Button> ().interactable = false;
		glassColor.GetComponent<Outline> ().enabled = false;
		capColor = GameObject.Find (panel.name+"/CapColor").gameObject;
		capColor.GetComponent<Button> ().interactable = false;
		capColor.GetComponent<Outline> ().enabled = false;

    }

	public void SetGlass()
	{
		gradientCap.SetActive (false);
		// Reads the toggle from the currently selected UI object. This method must therefore be
		// called from a Toggle's own event, or GetComponent returns null.
		if (EventSystem.current.currentSelectedGameObject.GetComponent<Toggle> ().isOn)
		{
			glassColor.GetComponent<Button> ().interactable = true;
			glassColor.GetComponent<Outline> ().enabled = true;
			glass.SetActive (true);
			PlayerPrefs.SetString ("Glass", "yes");
		} else 
		{
			glassColor.GetComponent<Button> ().interactable = false;
			glassColor.GetComponent<Outline> ().enabled = false;
			gradient.SetActive (false);
			glass.SetActive (false);
			// The choice is stored as the strings "yes" and "no", not as a number.
			PlayerPrefs.SetString ("Glass", "no");

        }
	}

	public void SetGradient()
	{
		// Opening this gradient closes the cap one, so at most one picker shows at a time.
		if (gradient.activeSelf == false) 
		{
			gradientCap.SetActive(false);
			gradient.SetActive (true);
		} else 
		{
			gradient.SetActive (false);
		}
	}

	public void SetGradientCap()
	{
		if (gradientCap.activeSelf == false)
		{
			gradient.SetActive (false);
			gradientCap.SetActive (true);
		} else 
		{
			gradientCap.SetActive (false);
		}
	}

	public void SelectColorGlass()
	{
        // Scales the rect width from 1920 to the current screen width. For example, a 600 wide
        // rect with Screen.width 1280 gives 600 / 1.5 = 400 pixels.
        float pickerWidth = gradient.GetComponent<RectTransform>().rect.size.x / (1920f / Screen.width);
        Texture2D myColorTexture = gradient.GetComponent<Image>().sprite.texture;

        // The y value is flipped against the screen height before being subtracted from the mouse
        // position.
        Vector2 imagePosition = new Vector2(gradient.GetComponent<RectTransform>().position.x, Screen.height - gradient.GetComponent<RectTransform>().position.y);
        Vector2 pickPosition = Input.mousePosition;

        // Maps screen pixels to texture pixels. A 256-wide texture over 400 pixels gives 0.64, so
        // a click 100 pixels right of the image position reads texture x 64. The y scale also
        // divides by the width.
        float scaleX = myColorTexture.width / pickerWidth;
        float scaleY = myColorTexture.height / pickerWidth;
        Vector2 pos = pickPosition - imagePosition;
        Color pixelColor = myColorTexture.GetPixel((int)(scaleX * pos.x),
                                 (int)((float)myColorTexture.height / 2) + (int)(scaleY * pos.y));

        glass.GetComponent<MeshRenderer>().material.color = pixelColor;
        glassColor.GetComponent<Image>().color = pixelColor;
        // Only red, green and blue are saved; alpha is not stored.
        PlayerPrefs.SetFloat("GlassColorR", pixelColor.r);
        PlayerPrefs.SetFloat("GlassColorG", pixelColor.g);
        PlayerPrefs.SetFloat("GlassColorB", pixelColor.b);
    }

    public void SelectColorCap()
    {
        float pickerWidth = gradientCap.GetComponent<RectTransform>().rect.size.x / (1920f / Screen.width);
        Texture2D myColorTexture = gradientCap.GetComponent<Image>().sprite.texture;

        Vector2 imagePosition = new Vector2(gradientCap.GetComponent<RectTransform>().position.x, Screen.height - gradientCap.GetComponent<RectTransform>().position.y);
        Vector2 pickPosition = Input.mousePosition;
        float scaleX = myColorTexture.width / pickerWidth;
        float scaleY = myColorTexture.height / pickerWidth;
        Vector2 pos = pickPosition - imagePosition;
        // Same as the glasses picker except for the base row: 1.58 times the texture height
        // instead of half of it.
        Color pixelColor = myColorTexture.GetPixel((int)(scaleX * pos.x),
                                 (int)(1.58f * myColorTexture.height) + (int)(scaleY * pos.y));

        cap.GetComponent<MeshRenderer>().material.color = pixelColor;
        capColor.GetComponent<Image>().color = pixelColor;
        PlayerPrefs.SetFloat("CapColorR", pixelColor.r);
        PlayerPrefs.SetFloat("CapColorG", pixelColor.g);
        PlayerPrefs.SetFloat("CapColorB", pixelColor.b);
    }

    public void SetCap()
	{
		// Mirrors SetGlass for the cap. It closes the glasses gradient and also closes the cap
		// gradient when the cap is switched off.
		gradient.SetActive (false);
		if (EventSystem.current.currentSelectedGameObject.GetComponent<Toggle> ().isOn)
		{
			capColor.GetComponent<Button> ().interactable = true;
			capColor.GetComponent<Outline> ().enabled = true;
			cap.SetActive (true);
			PlayerPrefs.SetString ("Cap", "yes");
		} else 
		{
			gradientCap.SetActive (false);
			capColor.GetComponent<Button> ().interactable = false;
			capColor.GetComponent<Outline> ().enabled = false;
			cap.SetActive (false);
			PlayerPrefs.SetString ("Cap", "no");

        }
	}

}

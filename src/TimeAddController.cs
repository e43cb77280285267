using UnityEngine;
using UnityEngine.UI;

public class TimeAddController : MonoBehaviour
{
	private bool StartHiding = false;
	private Text textObject;
	private float textObjectAlpha = 1.0f;
	
	void Awake()
	{
		textObject = GetComponent<Text> ();//Gets the text component from the object this script is attached to.
		Color startColour = textObject.color;//Store the color as a temp variable
		startColour.a = 0f;//Makes the color transparent
		textObject.color = startColour;//Sets the text to be transparent
	}//Awake Ends
	
	public void ShowTime(string DisplayText,Color rgbColour)
	{
		textObject.text=DisplayText;//Changes the string for the text component
		textObject.color=rgbColour;//Sets the colour for the text
		textObjectAlpha=rgbColour.a;//Resets the alpha used for the fade
		StartHiding=false;//Stops any fade still running
		Invoke("HideScore",1.0f);//Starts the fade after 1 second
	}//ShowTime Ends

	void Update()
	{
		if(StartHiding)//If the transition has been set
		{
			Color textColour=textObject.color;//Store the color as a temp variable
			if (textObject.color.a>0)//If the color is not completely transparent yet
			{
				textObjectAlpha-=0.1f;//Reduce the alpha of the color
				textColour.a=textObjectAlpha;//Store the alpha changes in the color
				textObject.color=textColour;//Change the color back to the text in case it has changed or has changed alpha
			}//alpha>0 Ends
			else//If the color is completely trasparent
				StartHiding=false;//Stop the transition
		}//StartHiding Ends
	}//Update Ends

	void HideScore()
	{
		StartHiding=true;//Start the transition
	}//HideScore Ends
}

/*
 * Makes the base popup without setting any text of its own.
 */
using UnityEngine;

public class TopPopUpSimple : MakeTopPopUp {
		
	public void showTopPopUp()
	{
		
		makeTopPopUp();
	}
}

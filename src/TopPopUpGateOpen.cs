/*
 * Shows a popup with fixed main text 6078 and description 6112.
 */
using UnityEngine;

public class TopPopUpGateOpen : MakeTopPopUp {
		
	public void showTopPopUp()
	{
		setMainString(6078);
		setDescriptionString(6112);
		makeTopPopUp();
	}
}

using UnityEngine;

/// <summary>
/// Removes its object after about 3 seconds: time is counted in hundredths, so 300 means 3.0 s.
/// </summary>
public class ManageSFXTimer : MonoBehaviour 
{
	private float currentTime = 0;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		currentTime += Time.deltaTime * 100;
		if( currentTime >= 300 )
		{
			Destroy(this.gameObject);
		}
	}
}

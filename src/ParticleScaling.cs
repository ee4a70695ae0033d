using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scales child particle sizes by the object's scale, starting from the values recorded in Awake.
/// </summary>
public class ParticleScaling : MonoBehaviour {

	private List<float> initialSizes = new List<float>();
	
	void Awake()
	{
		var systems = gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach(var system in systems)
		{
			// Values are stored in a flat list in child order: startSize, then lengthScale and
			// velocityScale when a renderer exists. UpdateScale reads them back in the same order,
			// so the set of children must not change in between.
			initialSizes.Add(system.startSize);

			var renderer = system.GetComponent<ParticleSystemRenderer>();
			if(renderer)
			{
				initialSizes.Add(renderer.lengthScale);
				initialSizes.Add(renderer.velocityScale);
			}
		}
	}

    public void UpdateScale()
    {
        int index = 0;
	    var systems = gameObject.GetComponentsInChildren<ParticleSystem>();
	    foreach(var system in systems)
	    {
	    	// The magnitude of a uniform scale s is s times the square root of 3, so it is divided
	    	// by the square root of 3 to give a factor of s.
	    	system.startSize = initialSizes[index++] * gameObject.transform.localScale.magnitude / Mathf.Sqrt(3f);
	    
	    	var renderer = system.GetComponent<ParticleSystemRenderer>();
	    	if(renderer)
	    	{
	    		renderer.lengthScale = initialSizes[index++] * gameObject.transform.localScale.magnitude / Mathf.Sqrt(3f);
	    		renderer.velocityScale = initialSizes[index++] * gameObject.transform.localScale.magnitude / Mathf.Sqrt(3f);
	    	}
	    }
	}
}

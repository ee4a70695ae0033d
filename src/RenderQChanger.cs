/*
 * Forces a material's render queue to _renderQueue, also in edit mode. A set MeshRenderer supplies
 * its first material. Update writes the value only once after Start, and Reset writes it
 * immediately.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderQChanger : MonoBehaviour {

	public Material	_mat;
	public int		_renderQueue = 3100;
	
	public MeshRenderer _meshRender;

	private bool isStartOnce = false;

	void Start()
	{
		isStartOnce = true;
	}

	void Update ()
	{
		if(false == isStartOnce)
		{
			return ;
		}
		if(null != _meshRender)
		{
			_mat = _meshRender.materials[0];
		}

		if ( _mat != null && _mat.renderQueue != _renderQueue )
		{
			// After the first write, Update stops checking. Later changes need Reset.
			isStartOnce		= false;
			_mat.renderQueue = _renderQueue;
		}
	}
	
	public void Reset()
	{
		if(null != _meshRender)
		{
			_mat = _meshRender.materials[0];
		}
		
		if ( _mat != null )
		{
			_mat.renderQueue = _renderQueue;
		}
	}
}

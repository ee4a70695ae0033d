/*
 * Sets the render queue of particle or mesh renderers under this object relative to an NGUI
 * widget's draw call. Both Set methods hide the renderers and schedule CheckFinalRenderQueue after
 * 0.01 s. The particle variant also gives each renderer its own material copy. Once the flag is
 * set and the widget has a draw call, Update adds a RenderQChanger to each renderer with queue
 * finalRenderQueue plus the offset and shows the renderers again. It then removes this component
 * 0.1 s later. Example: a final queue of 3000 with offset 2 gives 3002.
 */
using UnityEngine;

public class RanderQChangerDrawCall : MonoBehaviour {

	private UIWidget				_target;
	/// <summary>
	/// Offset added to the draw call's final render queue.
	/// </summary>
	private int						_targetDrawCall;
	
	private bool					_checkFinalRenderQueue = false;
	
	private bool					_isMeshRender = false;

	void Update()
	{
		if(false == _checkFinalRenderQueue)
		{
			return ;
		}
		
		// UIPanelが入ってなかったら作らない
		if(null != _target && null != _target.drawCall)
		{
			var target			= _target.drawCall;
			
			// targetDrawCallの描画順を取得
			var finalRenderQueue = target.finalRenderQueue;

			if(false == _isMeshRender)
			{
				// Passing true also includes inactive children, matching the set the Set method
				// hid.
				var systems = gameObject.GetComponentsInChildren< ParticleSystem >( true );

				for(int i=0; i < systems.Length; i++){
					var rend = systems[i].GetComponent< Renderer >();
					var renderQ = systems[i].gameObject.GetComponent< RenderQChanger >();
	
					if(renderQ == null){
						renderQ = systems[i].gameObject.AddComponent< RenderQChanger >();
					}
	
					// The shared material is preferred. SetRanderQChanger has already replaced it
					// with a per-renderer copy.
					renderQ._mat = rend.sharedMaterial != null ? rend.sharedMaterial : rend.material;
					renderQ._renderQueue = finalRenderQueue + _targetDrawCall ;
					renderQ.Reset();
					rend.enabled = true;
				}
			}
			else
			{
				var systems = gameObject.GetComponentsInChildren< MeshRenderer >( true );

				for(int i=0; i < systems.Length; i++)
				{
					var renderQ = systems[i].gameObject.GetComponent< RenderQChanger >();
	
					if(renderQ == null){
						renderQ = systems[i].gameObject.AddComponent< RenderQChanger >();
					}
	
					renderQ._meshRender = systems[i];
					renderQ._renderQueue = finalRenderQueue + _targetDrawCall ;
					renderQ.Reset();
					systems[i].enabled = true;
				}
			}

			// Clearing the flag makes this block run only once per Set call.
			_checkFinalRenderQueue = false;
			////ROパーティクル可バグ対応(300　エフェクト表示されず)
			Invoke( "DestroySelf", 0.1f );
		}
	}

	public void SetRanderQChanger(UIWidget target, int targetDrawCall)
	{
		_target = target;
		_targetDrawCall = targetDrawCall;

		var systems = gameObject.GetComponentsInChildren< ParticleSystem >( true );
		for(int i=0; i < systems.Length; i++)
		{
			var rend = systems[i].GetComponent< Renderer >();
			if(rend.sharedMaterial != null)
			{
				// The copy means the render queue change affects only this renderer, not others
				// using the same material.
				var newMaterial = new Material(rend.sharedMaterial);
				rend.sharedMaterial = newMaterial;
				// Renderers stay hidden until their queue is set, so they are never drawn in the
				// wrong order.
				rend.enabled = false;
			}
			else
			{
				var newMaterial = new Material(rend.material);
				rend.material = newMaterial;
				rend.enabled = false;
			}
		}
		_isMeshRender = false;
		////ROパーティクル可バグ対応(300　エフェクト表示されず)
		Invoke( "CheckFinalRenderQueue", 0.01f );
	}
	////ROパーティクル可バグ対応(300　エフェクト表示されず)
	public void SetMeshRanderQChanger(UIWidget target, int targetDrawCall)
	{
		_target = target;
		_targetDrawCall = targetDrawCall;

		var systems = gameObject.GetComponentsInChildren< MeshRenderer >( true );
		for(int i=0; i < systems.Length; i++)
		{
			systems[i].enabled = false;
		}
		_isMeshRender = true;
		////ROパーティクル可バグ対応(300　エフェクト表示されず)
		Invoke("CheckFinalRenderQueue", 0.01f );
	}
	////ROパーティクル可バグ対応(300　エフェクト表示されず)
	private void CheckFinalRenderQueue()
	{
		_checkFinalRenderQueue = true;
	}
	////ROパーティクル可バグ対応(300　エフェクト表示されず)
	private void DestroySelf()
	{
		GameObject.Destroy(this);
	}
}

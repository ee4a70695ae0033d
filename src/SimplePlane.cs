/*
 * Turns its GameObject into one textured quad and plays frame animations on it. Frames are kept in
 * listMaterial by state, then direction, then frame index; SetTexture and SetPackedTexture fill
 * it, and each stTexture entry yields its Material lazily. After Play, Update calls PlayAnimation
 * every frame; it steps through the current state and direction and switches to a queued state
 * only when the sequence wraps. Mirror, Flip and UVRotate turn the transform, and the color
 * methods tint the renderer's material.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimplePlane : MonoBehaviour
{
    protected MeshFilter _meshFilter;
    public MeshRenderer _meshRenderer;
    public Mesh _mesh;
    protected MeshCollider _meshCollider;

    private bool actMirror;
    private bool actFlip;
    private float actUVRotate;
    private bool isPlay;
    protected Vector3 position = Vector3.zero;

    protected eState curAniState;
    protected eDirection curAniDir;
    /// <summary>
    /// cntMax means no state is queued; changeState stores a state here while playing, and
    /// PlayAnimation moves it into curAniState when the sequence wraps to frame 0.
    /// </summary>
    protected eState nextAniState = eState.cntMax;
    protected int curAniFrame;
    /// <summary>
    /// At the default of 7, a new frame is due once delta reaches 1/7, about 0.143 seconds.
    /// </summary>
    protected float fps = 7f;
    protected float delta;

    /// <summary>
    /// GetTextureCount uses an entry count as the frame bound, so the indices under each state and
    /// direction must run 0, 1, 2, ... without gaps, or GetTexture misses a key.
    /// </summary>
    protected Dictionary<eState, Dictionary<eDirection, Dictionary<int, stTexture>>> listMaterial = new Dictionary<eState, Dictionary<eDirection, Dictionary<int, stTexture>>>();
    private Rect uv = Rect.MinMaxRect(0, 0, 1, 1);

    public int width = 0;
    public int height = 0;
    protected int scale = 100;

    void Awake()
    {
        // Adds the filter, renderer and collider that every other method reaches through these
        // fields; shadows are off and the collider acts only as a trigger.
        _meshFilter = this.gameObject.AddComponent<MeshFilter>();
        _meshRenderer = this.gameObject.AddComponent<MeshRenderer>();
        _meshCollider = this.gameObject.AddComponent<MeshCollider>();
        _meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        _meshRenderer.receiveShadows = false;
        _meshCollider.isTrigger = true;
        _mesh = _meshFilter.mesh;

        if (_mesh != null)
            _mesh.Clear();
        else
        {
            _mesh = new Mesh();
            _meshFilter.mesh = _mesh;
        }

        // Corners are indexed 0 top-left, 1 top-right, 2 bottom-left, 3 bottom-right, as the UVs
        // below assign them; SetSize later replaces these positions with the texture's pixel size.
        _mesh.vertices = new Vector3[]{
			new Vector3(0, 0, 0),
			new Vector3(1, 1, 0),
			new Vector3(0, -1, 0),
			new Vector3(1, -1, 0)
		};

        _mesh.uv = new Vector2[]{
			new Vector2 (0, 1),
			new Vector2 (1, 1),
			new Vector2 (0, 0),
			new Vector2 (1, 0)
		};

        // Two triangles, 0-1-2 and 2-1-3; Mirror and Flip switch to the reversed order 2-1-0 and
        // 3-1-2 while the quad's back is turned toward the viewer.
        _mesh.triangles = new int[] { 0, 1, 2, 2, 1, 3 };
        _mesh.RecalculateNormals();
        _mesh.RecalculateBounds();

        // Clearing sharedMesh before assigning it again makes the collider take the new vertices
        // instead of keeping its earlier shape; SetSize repeats these two steps.
        _meshCollider.sharedMesh = null;
        _meshCollider.sharedMesh = _mesh;
    }

    void Update()
    {
        if (isPlay)
            PlayAnimation();
    }

    public void Mirror(bool _actMirror = true)
    {
        // A call with the current value returns early, so the transform is never turned twice the
        // same way.
        if (actMirror == _actMirror)
            return;

        actMirror = _actMirror;

        if (actMirror)
        {
            // The winding is reversed when exactly one of mirror and flip is on: turns of 180
            // degrees about Y and about X together equal a turn about Z, which leaves the front
            // facing the same way.
            this.transform.Rotate(Vector3.up, 180);
            _mesh.triangles = (actMirror != actFlip) ? new int[] { 2, 1, 0, 3, 1, 2 } : new int[] { 0, 1, 2, 2, 1, 3 };
        }
        else
        {
            this.transform.Rotate(Vector3.up, -180);
            _mesh.triangles = (actMirror != actFlip) ? new int[] { 2, 1, 0, 3, 1, 2 } : new int[] { 0, 1, 2, 2, 1, 3 };
        }

    }

    public bool isMirror()
    {
        return actMirror;
    }

    public void Flip(bool _actFlip = true)
    {
        if (actFlip == _actFlip)
            return;

        actFlip = _actFlip;

        if (actFlip)
            this.transform.Rotate(Vector3.right, 180);
        else
            this.transform.Rotate(Vector3.right, -180);

        _mesh.triangles = (actMirror != actFlip) ? new int[] { 2, 1, 0, 3, 1, 2 } : new int[] { 0, 1, 2, 2, 1, 3 };
    }

    public bool isFlip()
    {
        return actFlip;
    }

    public void UVRotate(float _angle)
    {
        // C# % keeps the sign, so 450 becomes 90, 360 becomes 0 and -90 stays -90; the early
        // return compares numbers, so -270 and 90 count as different.
        _angle %= 360;

        if (actUVRotate == _angle)
            return;

        // Undoing the earlier angle makes the result absolute: going from 90 to 180 turns by -90
        // and then by 180, a net 90, around the collider's bounds center.
        if (actUVRotate != 0)
            this.transform.RotateAround(_meshCollider.bounds.center, Vector3.back, -actUVRotate);

        this.transform.RotateAround(_meshCollider.bounds.center, Vector3.back, _angle);

        actUVRotate = _angle;
    }

    /// <summary>
    /// Reading .material gives this renderer its own material instance, so renderers sharing the
    /// original keep their color.
    /// </summary>
    public void White()
    {
        _meshRenderer.material.color = new Color(1, 1, 1, 1);
    }

    public void Yellow()
    {
        _meshRenderer.material.color = new Color(1, 1, 0.7f, 1);
    }

    /// <summary>
    /// Each BlackN method sets every channel to 1 - N/100: Black10 is 0.9, Black90 is 0.1, Black100
    /// is black; alpha stays 1.
    /// </summary>
    public void Black10()
    {
        _meshRenderer.material.color = new Color(0.9f, 0.9f, 0.9f, 1);
    }

    public void Black15()
    {
        _meshRenderer.material.color = new Color(0.85f, 0.85f, 0.85f, 1);
    }

    public void Black20()
    {
        _meshRenderer.material.color = new Color(0.8f, 0.8f, 0.8f, 1);
    }

    public void Black50()
    {
        _meshRenderer.material.color = new Color(0.5f, 0.5f, 0.5f, 1);
    }

    public void Black90()
    {
        _meshRenderer.material.color = new Color(0.1f, 0.1f, 0.1f, 1);
    }

    public void Black100()
    {
        _meshRenderer.material.color = new Color(0f, 0f, 0f, 1);
    }

    public void Orange()
    {
        _meshRenderer.material.color = new Color(1f, (float)158 / 255, (float)80 / 255, 1);
    }

    public void Orange70()
    {
        _meshRenderer.material.color = new Color(0.7f, 0.42960784f, 0.21372549f, 1);
    }

    public void Orange30()
    {
        _meshRenderer.material.color = new Color(0.3f, 0.18960784f, 0.10372549f, 1);
    }

    public void Red100()
    {
        _meshRenderer.material.color = new Color(1, 0, 0, 1);
    }

    public void Red50()
    {
        _meshRenderer.material.color = new Color(0.5f, 0, 0, 1);
    }

    public void SetLayer(int _layer)
    {
        this.gameObject.layer = _layer;
    }

    public void SetPosition(Vector3 _vec3)
    {
        float x = _vec3.x;
        float y = _vec3.y;
        float z = _vec3.z;
        position = new Vector3(x, y, z);
        this.transform.position = position;
    }

    public void SetlocalPosition(Vector3 _vec3)
    {
        float x = _vec3.x;
        float y = _vec3.y;
        float z = _vec3.z;
        position = new Vector3(x, y, z);
        this.transform.localPosition = position;
    }

    public Vector3 GetlocalPosition_MoveToStartPos()
    {
        return new Vector3(0, 0, 0);
    }

    public void Play()
    {
        isPlay = true;
    }

    /// <summary>
    /// While playing, the state is only queued and takes effect at the next wrap; otherwise it
    /// applies at once and curAniFrame is left unchanged.
    /// </summary>
    public void changeState(eState _state)
    {
        if (isPlay) nextAniState = _state;
        else curAniState = _state;
    }

    /// <summary>
    /// Takes effect even while playing and restarts at frame 0; the shown material changes at the
    /// next frame step.
    /// </summary>
    public void changeDirection(eDirection _dir)
    {
        curAniDir = _dir;
        curAniFrame = 0;
    }

    public void SetFPS(float _fps)
    {
        // At 0 the interval 1f / fps is positive infinity, so PlayAnimation never steps and the
        // current frame stays on screen.
        if (_fps < 0f) _fps = 0f;

        if (fps != _fps) fps = _fps;
    }

    public void PlayAnimation()
    {
        Material mat = null;

        delta += Time.smoothDeltaTime;

        if (delta >= 1f / fps)
        {
            // Resetting delta instead of subtracting the interval drops leftover time: at 7 fps
            // and 60 rendered frames per second the step lands on the 9th frame (0.15 s), about
            // 6.7 steps per second.
            delta = 0f;
            // The index rises before drawing, so the first step after Play shows frame 1; frame 0
            // returns only after a wrap.
            curAniFrame++;

            // The count is read on every step; a state or direction with no table is logged, and
            // then the lookup throws on its null table.
            if (curAniFrame >= GetTextureCount(curAniDir, curAniState))
            {
                curAniFrame = 0;

                // With 3 frames and a state queued while frame 1 is shown, the next step shows
                // frame 2 and the one after shows frame 0 of the new state.
                if (nextAniState != eState.cntMax)
                {
                    curAniState = nextAniState;
                    nextAniState = eState.cntMax;
                }
            }

            // Fetching the frame builds a packed entry's Material the first time it is reached,
            // which also resizes the quad.
            mat = GetTexture(curAniFrame, curAniDir, curAniState);
            _meshRenderer.material = mat;
        }
    }

    /// <summary>
    /// One frame: either a Material given by SetTexture, or a packed texture from SetPackedTexture
    /// that becomes a Material on first use, shown on scriptSimplePlane.
    /// </summary>
    public class stTexture
    {
        public bool isReady;
        public Material matTexture;
        public MakeTexture.packedTexture packedTexture;
        public SimplePlane scriptSimplePlane;

        public Material GetTexture()
        {
            // The load runs once per entry; for a Material given directly, only the flag is set,
            // and SetTexture and PlayAnimation apply it themselves.
            if (!isReady)
            {
                if (matTexture == null)
                {
                    matTexture = packedTexture.GetTexture();
                    scriptSimplePlane._meshRenderer.material = matTexture;
                    // A later visit to the same frame skips this, so the quad keeps the size of
                    // the last frame that was loaded.
                    scriptSimplePlane.SetSize(matTexture.mainTexture.width, matTexture.mainTexture.height);
                }

                isReady = true;
            }

            return matTexture;
        }

    }

    public void SetPackedTexture(MakeTexture.packedTexture _tex)
    {
        SetPackedTexture(_tex, 0, eDirection.front, eState.stand);
    }

    public void SetPackedTexture(MakeTexture.packedTexture _tex, int _index)
    {
        SetPackedTexture(_tex, _index, eDirection.front, eState.stand);
    }

    public void SetPackedTexture(MakeTexture.packedTexture _tex, int _index, eDirection _dir, eState _state)
    {
        bool isSuccess = false;
        Dictionary<eDirection, Dictionary<int, stTexture>> subListMaterial = null;
        Dictionary<int, stTexture> subsubListMaterial = null;
        stTexture s_Temp = null;

        if (_index < 0)
        {
            Debug.LogError("[SimplePlane::SetTexture] texture start index is zero.(parameter = 1)");
        }

        isSuccess = listMaterial.TryGetValue(_state, out subListMaterial);

        if (!isSuccess)
        {
            subListMaterial = new Dictionary<eDirection, Dictionary<int, stTexture>>();
            listMaterial.Add(_state, subListMaterial);
        }

        isSuccess = subListMaterial.TryGetValue(_dir, out subsubListMaterial);

        if (!isSuccess)
        {
            subsubListMaterial = new Dictionary<int, stTexture>();
            subListMaterial.Add(_dir, subsubListMaterial);
        }

        isSuccess = subsubListMaterial.TryGetValue(_index, out s_Temp);

        // Storing never loads the packed texture. An entry at the same index is replaced by a
        // fresh one, so a replaced frame loads again from its new texture.
        if (!isSuccess)
        {
            s_Temp = new stTexture();
            s_Temp.packedTexture = _tex;
            s_Temp.scriptSimplePlane = this;
            subsubListMaterial.Add(_index, s_Temp);
        }
        else
        {
            // 이전 텍스쳐를 삭제
            subsubListMaterial.Remove(_index);

            // 새로이 텍스쳐를 추가 
            s_Temp = new stTexture();
            s_Temp.packedTexture = _tex;
            s_Temp.scriptSimplePlane = this;
            subsubListMaterial.Add(_index, s_Temp);
        }
    }


    public void SetTexture(Material _tex, int _index, eDirection _dir, eState _state)
    {
        bool isSuccess = false;
        Dictionary<eDirection, Dictionary<int, stTexture>> subListMaterial = null;
        Dictionary<int, stTexture> subsubListMaterial = null;
        stTexture s_Temp = null;

        if (_index < 0)
        {
            Debug.LogError("[SimplePlane::SetTexture] texture start index is zero.(parameter = 1)");
        }

        isSuccess = listMaterial.TryGetValue(_state, out subListMaterial);

        if (!isSuccess)
        {
            subListMaterial = new Dictionary<eDirection, Dictionary<int, stTexture>>();
            listMaterial.Add(_state, subListMaterial);
        }

        isSuccess = subListMaterial.TryGetValue(_dir, out subsubListMaterial);

        if (!isSuccess)
        {
            subsubListMaterial = new Dictionary<int, stTexture>();
            subListMaterial.Add(_dir, subsubListMaterial);
        }

        isSuccess = subsubListMaterial.TryGetValue(_index, out s_Temp);

        if (!isSuccess)
        {
            s_Temp = new stTexture();
            s_Temp.matTexture = _tex;
            s_Temp.scriptSimplePlane = this;
            subsubListMaterial.Add(_index, s_Temp);
        }
        else
        {
            // 이전 텍스쳐를 삭제
            subsubListMaterial.Remove(_index);

            // 새로이 텍스쳐를 추가 
            s_Temp = new stTexture();
            s_Temp.matTexture = _tex;
            s_Temp.scriptSimplePlane = this;
            subsubListMaterial.Add(_index, s_Temp);
        }

        // Unlike SetPackedTexture, the stored frame is shown and the quad resized at once,
        // whatever state, direction or frame is current.
        Material m_Temp = s_Temp.GetTexture();
        _meshRenderer.material = m_Temp;
        SetSize(m_Temp.mainTexture.width, m_Temp.mainTexture.height);
    }


    public void SetTexture(Material _tex, int _index)
    {
        SetTexture(_tex, _index, eDirection.front, eState.stand);
    }

    public void SetTexture(Material _tex)
    {
        SetTexture(_tex, 0, eDirection.front, eState.stand);
    }

    public int GetTextureCount(eDirection _dir, eState _state)
    {
        bool isSuccess = false;
        Dictionary<eDirection, Dictionary<int, stTexture>> subListMaterial = null;
        Dictionary<int, stTexture> subsubListMaterial = null;

        isSuccess = listMaterial.TryGetValue(_state, out subListMaterial);

        if (!isSuccess)
        {
            Debug.LogError(string.Format("[SimplePlane::GetTextureCount] {0} is not find in listMaterial", _state.ToString()));
        }

        isSuccess = subListMaterial.TryGetValue(_dir, out subsubListMaterial);

        if (!isSuccess)
        {
            Debug.LogError(string.Format("[SimplePlane::GetTextureCount] {0}{1} is not find in sublistMaterial", _state.ToString(), _dir.ToString()));
        }

        return subsubListMaterial.Count;
    }

    public Material GetTexture(int _index, eDirection _dir, eState _state)
    {
        bool isSuccess = false;
        Dictionary<eDirection, Dictionary<int, stTexture>> subListMaterial = null;
        Dictionary<int, stTexture> subsubListMaterial = null;
        stTexture s_Temp = null;

        if (_index < 0)
        {
            Debug.LogError("[SimplePlane::GetTexture] texture start index is zero.(parameter = 1)");
        }

        isSuccess = listMaterial.TryGetValue(_state, out subListMaterial);

        if (!isSuccess)
        {
            Debug.LogError(string.Format("[SimplePlane::GetTexture] {0} is not find in listMaterial", _state.ToString()));
        }

        isSuccess = subListMaterial.TryGetValue(_dir, out subsubListMaterial);

        if (!isSuccess)
        {
            Debug.LogError(string.Format("[SimplePlane::GetTexture] {0}{1} is not find in sublistMaterial", _state.ToString(), _dir.ToString()));
        }

        // Each missing level, down to the frame index, is logged; then the next dereference
        // throws, since TryGetValue leaves its out value null.
        isSuccess = subsubListMaterial.TryGetValue(_index, out s_Temp);

        if (!isSuccess)
        {
            Debug.LogError(string.Format("[SimplePlane::GetTexture] {0}{1}{2} is not find in subsublistMaterial", _state.ToString(), _dir.ToString(), _index));
        }

        return s_Temp.GetTexture();
    }

    public Material GetTexture(int _index)
    {
        Material m_Temp = GetTexture(_index, curAniDir, curAniState);
        return m_Temp;
    }

    /// <summary>
    /// The frame at curAniFrame, which is the one PlayAnimation last put on the renderer once it
    /// has stepped at least once.
    /// </summary>
    public Material GetTexture()
    {
        Material m_Temp = GetTexture(curAniFrame, curAniDir, curAniState);
        return m_Temp;
    }

    /// <summary>
    /// The top edge takes yMax and the bottom edge y: Rect(0, 0, 0.5f, 0.5f) shows the lower-left
    /// quarter of the texture, since UV (0,0) is bottom-left.
    /// </summary>
    public void SetUV(Rect _uv)
    {
        uv = _uv;

        _mesh.uv = new Vector2[]{
			new Vector2 (uv.x, uv.yMax),
			new Vector2 (uv.xMax, uv.yMax),
			new Vector2 (uv.x, uv.y),
			new Vector2 (uv.xMax, uv.y)
		};
    }

    public int Width
    {
        get
        {
            return width;
        }
    }

    public int Height
    {
        get
        {
            return height;
        }
    }

    /// <summary>
    /// Sizes the quad in pixel units from its top-left at the local origin toward +X and -Y: a 128
    /// by 64 texture gives corners (0,0), (128,0), (0,-64) and (128,-64).
    /// </summary>
    public void SetSize(int _width, int _height)
    {
        width = _width;
        height = _height;

        _mesh.vertices = new Vector3[]{
			new Vector3(0, 0, 0),
			new Vector3(width, 0, 0),
			new Vector3(0, (-height), 0),
			new Vector3(width, (-height), 0)
		};

        _mesh.RecalculateNormals();
        _mesh.RecalculateBounds();
        _meshCollider.sharedMesh = null;
        _meshCollider.sharedMesh = _mesh;
    }

    public void SetScale(int _scale)
    {
    }

    public enum eDirection
    {
        front,
        back,
    cntMax,
    }

    public enum eState
    {
        stand,
        walk,
        eating,
    cntMax,
    }

}

/*
 * Hosts a particle system inside a UI widget so that it draws in its panel's order. Awake and
 * OnEnable both start the PlayEffect coroutine. After a short wait it moves the whole object tree
 * onto the panel's layer, copies the draw call's final render queue onto the particle renderer and
 * sets the effect material as the draw call's base material. After a second wait it activates the
 * object. A flag skips re-copying the queue until the widget is enabled or disabled again. OnFill
 * supplies one plain quad.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
[RequireComponent(typeof(ParticleSystem))]
public class ParticleWidget : UIWidget
{
    private ParticleSystem particle;
    /// <summary>
    /// The renderer's shared material, read once in Awake; material returns it and it becomes the
    /// draw call's base material.
    /// </summary>
    private Material effectMaterial;
    private GameObject effectGO;
    /// <summary>
    /// True once the render queue has been copied; OnEnable and OnDisable clear it so each
    /// activation copies it again.
    /// </summary>
    private bool m_bRegMaterial = false;

    protected override void Awake()
    {
        base.Awake();
        effectGO = gameObject;
        particle = GetComponent<ParticleSystem>();

        Renderer particleRenderr = particle.GetComponent<Renderer>();
        effectMaterial = particleRenderr.sharedMaterial;
        
        StartCoroutine("PlayEffect");
    }

    protected override void OnStart()
    {
        base.OnStart();
    }

    IEnumerator PlayEffect()
    {
        // The first wait lets the panel and its draw call settle before the layer and queue are
        // read from them.
        yield return new WaitForSeconds(0.01f);    //UI 갱신을 위해 대기

        RecursiveChangeLayer(effectGO);            //현재 UIPanel에 맞는 레이어로 레이어변경
        OnSetEffectMatsToDrawCall();               //material을 가져와서 drawcall의 baseMaterial로 변경

        yield return new WaitForSeconds(0.1f);     //UI 출력 대기
        effectGO.SetActive(true);
    }

    private void RecursiveChangeLayer(GameObject go)
    {
        // Every object in the tree gets the panel's layer, applied depth-first through the
        // children.
        go.layer = panel.gameObject.layer;

        for (int i = 0, imax = go.transform.childCount; i < imax; ++i)
        {
            Transform trans = go.transform.GetChild(i);
            RecursiveChangeLayer(trans.gameObject);
        }
    }

    //ParticleSystem이 가지는 material을 가져와서 현재 UIPanel에 등록된 Drawcall로 설정
    void OnSetEffectMatsToDrawCall()
    {
        if(!m_bRegMaterial)
            RegisterEffectMaterial();

        if (drawCall != null)
            drawCall.baseMaterial = effectMaterial;
    }

    void RegisterEffectMaterial()
    {
        RecursiveGetEffectMaterial(effectGO);
        m_bRegMaterial = true;
    }

    void RecursiveGetEffectMaterial(GameObject go)
    {
        Renderer particleRenderr = particle.GetComponent<Renderer>();
        // Reading material rather than sharedMaterial gives this renderer its own material
        // instance, so the queue change stays off other users of the shared asset.
        particleRenderr.material.renderQueue = drawCall.finalRenderQueue;
    }

    void Update()
    {
        base.Update();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        m_bRegMaterial = false;
        StartCoroutine("PlayEffect");
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        m_bRegMaterial = false;
    }

    public override Material material
    {
        get
        {
            return effectMaterial;
        }
    }

    /// <summary>
    /// Adds one quad over drawingDimensions with corners in the order (x,y), (x,w), (z,w), (z,y),
    /// the full 0–1 UV range and one color on all four corners.
    /// </summary>
    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        Vector4 v = drawingDimensions;
        Vector4 u = new Vector4(0f, 0f, 1f, 1f);

        verts.Add(new Vector3(v.x, v.y));
        verts.Add(new Vector3(v.x, v.w));
        verts.Add(new Vector3(v.z, v.w));
        verts.Add(new Vector3(v.z, v.y));

        uvs.Add(new Vector2(u.x, u.y));
        uvs.Add(new Vector2(u.x, u.w));
        uvs.Add(new Vector2(u.z, u.w));
        uvs.Add(new Vector2(u.z, u.y));

        // The widget color keeps its RGB but takes finalAlpha, and the Color32 conversion scales
        // each 0–1 channel to 0–255.
        Color c = color;
        c.a = finalAlpha;
        Color32 col = c;

        cols.Add(col);
        cols.Add(col);
        cols.Add(col);
        cols.Add(col);
    }
}

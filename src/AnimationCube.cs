/*
 * Awake spawns eight copies of PrefabObject at the origin under this object, names them AniCube0
 * to AniCube7, and sets the SimpleCube on each to the "Cube" layer and to size 8 by 8.
 */
using UnityEngine;

public class AnimationCube : MonoBehaviour
{
    public Transform PrefabObject;
    private Transform[] form = new Transform[8];
    private SimpleCube[] cube = new SimpleCube[8];
    private void Awake()
    {
        for (int i = 0; i < 8; ++i)
        {
            form[i] = (Transform)Instantiate(PrefabObject, Vector3.zero, Quaternion.identity);
            form[i].name = string.Format("AniCube{0}", i);
            form[i].parent = transform;

            cube[i] = form[i].GetComponent<SimpleCube>();
            cube[i].SetLayer(LayerMask.NameToLayer("Cube"));
            cube[i].SetSize(8, 8);
        }
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

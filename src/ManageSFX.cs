/*
 * Plays the named animation state on a child Animator and, unless isLoop is set, destroys its own
 * object near the clip's end.
 */
using UnityEngine;

public class ManageSFX : MonoBehaviour {

    public bool isLoop = false;

    protected Animator ani = null;
    public string aniStateDefaultName = "ani_pz_line_clear";

    void Start() {
        ani = this.gameObject.GetComponentInChildren<Animator>();

        if( null != ani ) {
            ani.Play( aniStateDefaultName );
        }
    }

    // Update is called once per frame

    void Update() {
        if( null == ani ) return;

        AnimatorStateInfo animState = ani.GetCurrentAnimatorStateInfo( 0 );
        // Ends once normalizedTime reaches 0.9, so the last tenth of the clip is not shown.
        if( false == isLoop && true == animState.IsName( aniStateDefaultName ) && 0.9f <= animState.normalizedTime ) {
            EndSFX();
            return;
        }

    }

    public void EndSFX() {
        ani = null;
        DestroyImmediate( this.gameObject, true );
    }
}

/*
 * Turns one mouse button or one touch into world-map gestures: a tap calls OnInput on the InvokeUI
 * under the pointer, a drag over an object whose name starts with "Background" scrolls the map
 * through MakeStage.instance.smoothMoveWorldMap, and two quick taps on the background call
 * resetWorldMap. Each Update calls InputUpdate to fill the static input type, state, count and
 * position, then reacts to the Down and Up states using raycast picks from PickingWindow. Drag
 * distance, the hovered object and the double-tap timer carry over between frames in fields, and
 * other code can read the input state through the static getters.
 */
using UnityEngine;

public class ManageInputWorldMap : MonoBehaviour {

    /// <summary>
    /// Only one touch slot is kept, so InputUpdate stores just the first touch and GetInputPosition
    /// accepts only index 0 for touch input.
    /// </summary>
    static private int _maxTouchCount = 1;
    static private InputType _inputType = InputType.InputNone;
    static private InputState _inputState = InputState.None;
    static private int _inputCount = 0;
    static private Vector2[] _inputTouchPos = new Vector2[_maxTouchCount];
    static private Vector3 _inputMousePos;
    static private Vector2 _inputTouchPrevPos;
    /// <summary>
    /// _distPos is the pointer movement of the latest frame and _dist the total path length of the
    /// current press, compared with _minDist to tell a tap from a drag.
    /// </summary>
    static Vector2 _distPos = Vector2.zero;
    static float _dist = 0f;
    /// <summary>
    /// Zero means not yet computed; the _minDist getter fills it on first read.
    /// </summary>
    public static float minDist = 0f;
    /// <summary>
    /// _prevTime holds the last release time for double-tap detection, and _minTime is the longest
    /// gap in seconds that still counts as a double tap.
    /// </summary>
    static float _prevTime = 0f;
    public static float _minTime = 0.2f;
    GameObject _firstPicking;
    /// <summary>
    /// Set once a drag starts scrolling the map, so the drag keeps scrolling after the pointer
    /// leaves the background, and that release skips the double-tap check.
    /// </summary>
    protected bool _isWorldMapTouch = false;
    GameObject _prevPicking = null;
    GameObject _overPicking = null;
    /// <summary>
    /// True until the first Down frame of a press has played the touch effect.
    /// </summary>
    protected bool _isFirstTouchDown = true;

    public void Init() {
        ResetControlState();
    }

    /// <summary>
    /// Clears per-press input and hover state but not _prevTime, _firstPicking, _prevPicking or
    /// _isWorldMapTouch; _prevTime must survive between presses for double-tap timing, and the
    /// others are cleared at the end of the release handling in Update.
    /// </summary>
    private void ResetControlState() {
        _inputType = InputType.InputNone;
        _inputState = InputState.None;
        _inputCount = 0;
        _inputMousePos = Vector3.zero;
        for( int i = 0; i < _maxTouchCount; i++ ) {
            _inputTouchPos[i] = Vector2.zero;
        }
        _inputTouchPrevPos = Vector2.zero;
        _distPos = Vector2.zero;
        _dist = 0;
        _overPicking = null;
        _isFirstTouchDown = true;
    }

    public static InputType GetInputType() {
        return _inputType;
    }

    public static InputState GetInputState() {
        return _inputState;
    }

    public static int GetInputCount() {
        return _inputCount;
    }

    /// <summary>
    /// Returns the mouse position for mouse input, the stored touch position as a Vector3 with z of
    /// 0 for touch input, and zero when no input has been seen since the last reset.
    /// </summary>
    public static Vector3 GetInputPosition( int i ) {
        if( _inputType == InputType.InputMouse ) {
            Vector3 v = _inputMousePos;
            return v;
        } else if( _inputType == InputType.InputTouch ) {
            Vector2 v = _inputTouchPos[i];
            return v;
        }
        return Vector3.zero;
    }
    void Start() {
        Init();
    }

    /// <summary>
    /// Once a mouse press sets the type to InputMouse, touch counts are ignored until
    /// ResetControlState sets it back to InputNone; mouse buttons are read only while no touch is
    /// active.
    /// </summary>
    private void InputUpdate() {
        if( _inputType != InputType.InputMouse ) {
            _inputCount = Input.touchCount;
        }
        if( _inputType == InputType.InputMouse || _inputCount == 0 ) {
            if( Input.GetMouseButton( 0 ) ) {
                _inputType = InputType.InputMouse;

                // _inputCount is still 0 only on the first held frame after a reset, so the press
                // target is picked once per press.
                if( _inputCount == 0 ) {
                    _firstPicking = PickingWindow();
                }

                _inputState = InputState.Down;
                _inputCount = 1;
                _inputMousePos = Input.mousePosition;
            }

            // The release frame reports Up with a count of 1 so Update's release handling runs,
            // and zeroing the previous position stops further distance accumulation.
            if( Input.GetMouseButtonUp( 0 ) ) {
                _inputType = InputType.InputMouse;
                _inputState = InputState.Up;
                _inputCount = 1;
                _inputMousePos = Input.mousePosition;
                _inputTouchPrevPos = Vector2.zero;
            }
        } else if( _inputType != InputType.InputMouse ) {
            _inputType = InputType.InputTouch;
            for( int i = 0; i < _inputCount; i++ ) {
                if( i + 1 > _maxTouchCount )
                    break;
                _inputTouchPos[i] = Input.GetTouch( i ).position;
            }
            // Only single-touch presses change the state; Moved and Stationary phases leave it at
            // Down, and with two or more fingers it stays as it was.
            if( _inputCount == 1 ) {
                if( Input.GetTouch( 0 ).phase == TouchPhase.Began ) {
                    _firstPicking = PickingWindow();
                    _inputState = InputState.Down;
                } else if( Input.GetTouch( 0 ).phase == TouchPhase.Ended ) {
                    _inputState = InputState.Up;
                    _inputTouchPrevPos = Vector2.zero;
                }
            }
        }
    }

    /// <summary>
    /// Same screen-to-world raycast as PickingWindow, but through the camera tagged UICamera and
    /// without recording the hit name.
    /// </summary>
    GameObject PickingNGUI() {
        Vector3 mouse_world_pos;
        if( _inputType == InputType.InputMouse ) {
            mouse_world_pos = Input.mousePosition;
        } else {
            mouse_world_pos = Input.GetTouch( 0 ).position;
        }
        Camera cam = GameObject.FindWithTag( "UICamera" ).GetComponent<Camera>();
        mouse_world_pos = cam.ScreenToWorldPoint( mouse_world_pos );
        RaycastHit hit;
        if( Physics.Raycast( mouse_world_pos, Vector3.forward, out hit ) ) {
            return hit.collider.gameObject;
        } else {
            return null;
        }
    }

    void PickingWorld() {
        Vector3 mouse_world_pos;
        if( _inputType == InputType.InputMouse ) {
            mouse_world_pos = Input.mousePosition;
        } else {
            mouse_world_pos = Input.GetTouch( 0 ).position;
        }
        ManageScene.m_Instance.sfxTouch( mouse_world_pos );

    }

    GameObject PickingWindow() {
        Vector3 mouse_world_pos;
        if( _inputType == InputType.InputMouse ) {
            mouse_world_pos = Input.mousePosition;
        } else {
            mouse_world_pos = Input.GetTouch( 0 ).position;
        }
        // The screen position has z of 0; it is converted through the main camera and the ray is
        // cast along world +Z, not along the camera's view direction.
        mouse_world_pos = Camera.main.ScreenToWorldPoint( mouse_world_pos );
        RaycastHit hit;
        if( Physics.Raycast( mouse_world_pos, Vector3.forward, out hit ) ) {
            // Every successful pick writes the hit object's name to
            // ManageScript.MyInformation.strValue.
            ManageScript.MyInformation.strValue = hit.collider.gameObject.name;
            return hit.collider.gameObject;
        } else {
            return null;
        }
    }

    /// <summary>
    /// Drag threshold scaled by the screen's area ratio to the target resolution: at the target
    /// size it is 20, and for a screen twice the target in both dimensions it is 20 * 2 * 2 = 80.
    /// </summary>
    static public float _minDist {
        get {
            if( minDist == 0 )
                minDist = 20 * ( MyScreen.height / ManageScript.targetResolution_Height * ( MyScreen.width / ManageScript.targetResolution_Width ) );
            return minDist;
        }
    }

    void Update() {

        // Frames skipped here leave all input state untouched, so a press in progress continues
        // afterwards.
        if( ManageScript.isLoadScene ) return;

        if( MakeStage.isGateOpenEffect ) {
            return;
        }


        InputUpdate();

        if( _inputCount == 0 ) {
            ResetControlState();
            return;
        }

        // While a popup or message box is open, input is discarded every frame, so no pick, drag
        // or tap reaches the map.
        if( PopupManager.Instance.CheckOpenPopup() ) { ResetControlState(); return; }
        if( MsgBox.Instance.CheckOpenBox() ) { ResetControlState(); return; }

        InputUpdate();
        if( _inputCount == 0 ) {
            ResetControlState();
        } else {
            if( _inputCount == 1 ) {
                if( _inputState == InputState.Down ) {
                    // The touch effect plays once per press, on its first Down frame.
                    if( _isFirstTouchDown ) {
                        PickingWorld();


                        _isFirstTouchDown = false;
                    }
                    // When the hovered object changes, OnInputOut goes to the previous one; if the
                    // new pick is null, the next frame takes the else branch and sends OnInputOver
                    // to whatever is then under the pointer.
                    if( _overPicking != null ) {
                        GameObject prev_overPicking = _overPicking;
                        _overPicking = PickingWindow();
                        if( _overPicking != prev_overPicking ) {
                            InvokeUI _invokeUI_OverPicking = prev_overPicking.GetComponent<InvokeUI>();
                            if( _invokeUI_OverPicking != null )//스테이지 예외처리
                                _invokeUI_OverPicking.OnInputOut();
                        }
                    } else {
                        _overPicking = PickingWindow();
                        if( _overPicking != null ) {

                            InvokeUI _invokeUI_OverPicking = _overPicking.GetComponent<InvokeUI>();
                            if( _invokeUI_OverPicking != null )
                                _invokeUI_OverPicking.OnInputOver();
                        }
                    }

                    // Vector2.zero in _inputTouchPrevPos marks no earlier sample, so the first
                    // Down frame only records the position; positions (100,100) then (104,103) add
                    // a length of 5 to _dist.
                    Vector2 inputPos = GetInputPosition( 0 );
                    if( Vector2.zero != _inputTouchPrevPos ) {
                        _distPos = inputPos - _inputTouchPrevPos;
                        _dist += _distPos.magnitude;
                    }
                    _inputTouchPrevPos = inputPos;
                }

                // A press becomes a drag once its total path exceeds _minDist; it scrolls by this
                // frame's delta when the pointer is over an object whose name starts with
                // Background, or when a scroll is already under way.
                if( _inputState == InputState.Down && _dist > _minDist ) {

                    GameObject picking = PickingWindow();
                    if( null != picking && null != MakeStage.instance ) {
                        if( _isWorldMapTouch || picking.name.StartsWith( "Background" ) ) {
                            _isWorldMapTouch = true;
                            MakeStage.instance.smoothMoveWorldMap( _distPos, true );
                        }
                    }
                } else if( _inputState == InputState.Up && _dist <= _minDist ) {
                    if( _prevPicking == null ) {
                        _prevPicking = PickingWindow();
                    }
                    if( _prevPicking != null ) {
                        InvokeUI invokeUI = null;
                        invokeUI = _prevPicking.GetComponent<InvokeUI>();
                        if( invokeUI != null ) {
                            invokeUI.OnInput();
                        }
                    }
                }

                if( _inputState == InputState.Up ) {

                    if( _overPicking != null ) {
                        InvokeUI _invokeUI_OverPicking = _overPicking.GetComponent<InvokeUI>();
                        if( _invokeUI_OverPicking != null )
                            _invokeUI_OverPicking.OnInputOut();
                    }


                    // Double-tap trace with _minTime 0.2: a release at 5.0 stores 5.0; one at 5.15
                    // gives 0.15, resets the map if the press began on Background, and moves
                    // _prevTime to 6.35; a third at 5.3 then gives a negative gap and just stores
                    // 5.3, so it cannot pair with the second.
                    float currentTime = Time.time - _prevTime;



                    if( null != MakeStage.instance && !_isWorldMapTouch && _prevTime != 0f && 0.0f < currentTime && _minTime >= Mathf.Abs( currentTime ) ) {//더블클릭 예외처리
                        if( null != _firstPicking && null != MakeStage.instance && _firstPicking.name.StartsWith( "Background" ) ) {
                            MakeStage.instance.resetWorldMap();
                        }

                        _prevTime = Time.time + _minTime + 1.0f;
                    } else {
                        _prevTime = Time.time;
                    }

                    Vector2 inputPos = GetInputPosition( 0 );
                    if( Vector2.zero != _inputTouchPrevPos ) {
                        _distPos = inputPos - _inputTouchPrevPos;
                        _dist += _distPos.magnitude;
                    }

                    if( _prevPicking == null ) {
                        _prevPicking = PickingWindow();
                    }

                    // _distPos is the latest movement delta, so a release over Background after
                    // moving passes it to smoothMoveWorldMap with false, while a press with no
                    // movement leaves it zero and skips this.
                    if( null != MakeStage.instance && 0.0f < Mathf.Abs( _distPos.magnitude ) && _prevPicking != null && _prevPicking.name.StartsWith( "Background" ) ) {
                        MakeStage.instance.smoothMoveWorldMap( _distPos, false );
                    }

                    //reset
                    _isWorldMapTouch = false;
                    _isFirstTouchDown = true;
                    // Clearing _inputCount lets the next frame's reset run even though the input
                    // type may still be InputMouse.
                    _inputCount = 0;
                    _firstPicking = null;
                    _prevPicking = null;
                    _distPos = Vector2.zero;
                    _dist = 0;
                }
            } else if( _inputCount == 2 ) {
                // Two touches only re-arm the touch effect for the next single press; no gesture
                // is handled.
                _isFirstTouchDown = true;
            }
        }

    }
}
